/*
 * Holds one static AS_Environment reference that any code can reach.
 */
using UnityEngine;

public static class AS_SniperKit
{
    public static AS_Environment Environment;
}
