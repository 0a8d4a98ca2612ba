/*
 * Turns each game event into one log line: the event name, then its values joined with commas,
 * written through Debug.Log. Each public method picks which fields of its arguments to report. A
 * null id, store item, product info, checkpoint or respawn objective is replaced with a fixed
 * word.
 */
using UnityEngine;

/// <summary>
/// Reports each game event with its values; no analytics service is reachable here, so the
/// report goes to the log.
/// </summary>
public static class Analytics
{
    /// <summary>
    /// Values print through their ToString, so Report("WinLevel", "L1", 3, 0) logs "Analytics:
    /// WinLevel L1, 3, 0". With no values the line ends in the name and a space.
    /// </summary>
    private static void Report(string name, params object[] values)
    {
        Debug.Log("Analytics: " + name + " " + string.Join(", ", values));
    }

    private static string Id(Iap.Id id)
    {
        // A null id is reported as "none".
        return id == null ? "none" : id.Name;
    }

    public static void PurchaseItem(StoreItem item)
    {
        Report("PurchaseItem", item.Item.UniqueId);
    }

    public static void CurrencyVariation(string reason, StoreItem item, int amount)
    {
        // A null item is reported as "none", together with the reason and the amount.
        Report("CurrencyVariation", reason, item == null ? "none" : item.Item.UniqueId, amount);
    }

    public static void PurchaseIapStart(Iap.Id id)
    {
        Report("PurchaseIapStart", Id(id));
    }

    public static void PurchaseIapSucceeded(Iap.Id id, Iap.ProductInfo productInfo)
    {
        // When no product info is given, the text "no product info" takes the place of the price.
        Report("PurchaseIapSucceeded", Id(id), productInfo == null ? "no product info" : productInfo.Price);
    }

    public static void WinLevel(LevelData level, int stars, int usedRetries)
    {
        // Reports the level's UniqueId, the stars won and the retries used.
        Report("WinLevel", level.UniqueId, stars, usedRetries);
    }

    public static void FailLevel(LevelData level)
    {
        Report("FailLevel", level.UniqueId);
    }

    public static void RetryLevel(LevelData level, CheckpointTrigger checkpoint)
    {
        // A null checkpoint is reported as "start".
        Report("RetryLevel", level.UniqueId, checkpoint == null ? "start" : checkpoint.name);
    }

    public static void ObjectiveCompleted(LevelData level, int objectiveNumber)
    {
        Report("ObjectiveCompleted", level.UniqueId, objectiveNumber);
    }

    public static void StartFreeFlight(float time, int totalBalloons)
    {
        Report("StartFreeFlight", time, totalBalloons);
    }

    public static void ExitFreeFlight()
    {
        Report("ExitFreeFlight");
    }

    public static void CrashedFreeFlight()
    {
        Report("CrashedFreeFlight");
    }

    public static void AirportLandFreeFlight(MissionSpot spot)
    {
        // The spot must not be null; only its scene object name is reported.
        Report("AirportLandFreeFlight", spot.name);
    }

    public static void StarMissionFreeFlight(FreeFlightObjective objective)
    {
        // Unlike RespawnAirplaneFreeFlight, this needs a non-null objective.
        Report("StarMissionFreeFlight", objective.GetDescription());
    }

    public static void CompleteMissionFreeFlight(FreeFlightObjective objective, float time)
    {
        Report("CompleteMissionFreeFlight", objective.GetDescription(), time);
    }

    public static void RespawnAirplaneFreeFlight(FreeFlightObjective objective)
    {
        // A null objective is reported as "none".
        Report("RespawnAirplaneFreeFlight", objective == null ? "none" : objective.GetDescription());
    }
}
