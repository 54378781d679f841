/*
 * Declares a callback that reports a progress message and a float progress value.
 */
using DigitalOpus.MB.Core;
using UnityEngine;
namespace DigitalOpus.MB.Core
{
    public delegate void ProgressUpdateDelegate(string msg, float progress);
}
