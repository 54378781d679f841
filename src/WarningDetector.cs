/*
 * About once a second, a bot that has no shoot target looks for other bots within a horizontal
 * range. It checks each one for line of sight with a sphere cast and shoots the first visible bot
 * that its detection type says should be targeted.
 */
using System;
using System.Linq;

#region

using UnityEngine;

#endregion

public class WarningDetector : MonoBehaviour
{
    public enum DetectionType
    {
        terrorist,
        swat
    }

    private float detectionTick = 1f;
    private float detectionTimer;
    [SerializeField] private float detectionRange = 10f;
    [SerializeField] private Bot botScript;

    private Ray toTargetRay;

    [SerializeField] private DetectionType detectionType;

    private void Update()
    {
        // The timer counts down each frame and is then reset to detectionTick, which is 1 second,
        // so CheckBots runs about once a second rather than every frame.
        if (detectionTimer > 0f) detectionTimer -= Time.deltaTime;
        else
        {
            detectionTimer = detectionTick;
            CheckBots();
        }
    }

    private void CheckBots()
    {
        if (botScript == null) return;
        if (botScript.shootTarget != null) return;

        // Distance uses only XZ positions, so a difference in height does not matter.
        var bots = BotController.instance.GetBots(botScript)
            .Where(bot => Vector3.Distance(bot.transform.position.XZ(), transform.position.XZ()) < detectionRange)
            .ToList();
        if (bots.Count <= 0) return;
        for (var i = 0; i < bots.Count; i++)
        {
            // The ray starts 2 units above this object and points toward a spot 0.5 units above
            // the target bot.
            toTargetRay = new Ray(transform.position + Vector3.up * 2f,
                bots[i].gameObject.transform.position + Vector3.up * 0.5f + -transform.position - Vector3.up * 2f);
            RaycastHit hit;

            Physics.Raycast(toTargetRay, out hit);
            // The sphere cast, with radius 0.5, overwrites hit, so only its result decides what is
            // seen.
            Physics.SphereCast(toTargetRay, 0.5f, out hit);

            if (hit.transform == null) continue;
            // If another object is hit first, the view is blocked and the bot is skipped.
            if (hit.transform.gameObject != bots[i].transform.gameObject) continue;

            switch (detectionType)
            {
                case DetectionType.terrorist:
                    if (bots[i].isEnemyShouldTargetThisBot())
                    {
                        botScript.Shoot(bots[i]);
                        // Returning here means at most one bot is shot per check.
                        return;
                    }
                    break;
                case DetectionType.swat:
                    if (bots[i].isSwatShouldTargetThisBot())
                    {
                        botScript.Shoot(bots[i]);
                        return;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
