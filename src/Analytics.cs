using System;

public static class Analytics
{
    public static void PurchaseItem(StoreItem item)
    {
        throw new NotImplementedException();
    }

    public static void CurrencyVariation(string reason, StoreItem item, int amount)
    {
        throw new NotImplementedException();
    }

    public static void PurchaseIapStart(Iap.Id id)
    {
        throw new NotImplementedException();
    }

    public static void PurchaseIapSucceeded(Iap.Id id, Iap.ProductInfo productInfo)
    {
        throw new NotImplementedException();
    }

    public static void WinLevel(LevelData level, int stars, int usedRetries)
    {
        throw new NotImplementedException();
    }

    public static void FailLevel(LevelData level)
    {
        throw new NotImplementedException();
    }

    public static void RetryLevel(LevelData level, CheckpointTrigger checkpoint)
    {
        throw new NotImplementedException();
    }

    public static void ObjectiveCompleted(LevelData level, int objectiveNumber)
    {
        throw new NotImplementedException();
    }

    public static void StartFreeFlight(float time, int totalBalloons)
    {
        throw new NotImplementedException();
    }

    public static void ExitFreeFlight()
    {
        throw new NotImplementedException();
    }

    public static void CrashedFreeFlight()
    {
        throw new NotImplementedException();
    }

    public static void AirportLandFreeFlight(MissionSpot spot)
    {
        throw new NotImplementedException();
    }

    public static void StarMissionFreeFlight(FreeFlightObjective objective)
    {
        throw new NotImplementedException();
    }

    public static void CompleteMissionFreeFlight(FreeFlightObjective objective, float time)
    {
        throw new NotImplementedException();
    }

    public static void RespawnAirplaneFreeFlight(FreeFlightObjective objective)
    {
        throw new NotImplementedException();
    }
}
