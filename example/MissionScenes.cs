using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The other mission levels, as their scene files would hold them, on the frame that
/// FlightScenes builds (runway north from the origin). Region 1 level 4 and region 2 level 1 are
/// the same follow mission.
/// </summary>
public static class MissionScenes
{
    private static readonly Airplane.State[] InAir = { Airplane.State.GainAltitude, Airplane.State.Flying };

    public static void Register()
    {
        Host.RegisterScene("R0L1", () => FlightScenes.Mission(ValleyTour));
        Host.RegisterScene("R0L2", () => FlightScenes.Mission(RidgeRun));
        Host.RegisterScene("R0L3", () => FlightScenes.Mission(ValleySpecial));
        Host.RegisterScene("R1L1", () => FlightScenes.Mission(CoastLanding));
        Host.RegisterScene("R1L2", () => FlightScenes.Mission(CoastRace));
        Host.RegisterScene("R1L3", () => FlightScenes.Mission(CoastSpecial));
        Host.RegisterScene("R1L4", () => FlightScenes.Mission(Follow));
        Host.RegisterScene("R2L0", () => FlightScenes.Mission(PeakClimb));
        Host.RegisterScene("R2L1", () => FlightScenes.Mission(Follow));
        Host.RegisterScene("R2L2", () => FlightScenes.Mission(PeakDrop));
        Host.RegisterScene("R2L3", () => FlightScenes.Mission(PeakSpecial));
    }

    private static void TakeOff(MissionController mission)
    {
        FlightScenes.Objective<AirplaneStateMissionObjective>(mission, "Take off", new Vector3(0f, 0f, 200f)).Set("_airplaneStates", InAir);
    }

    private static AirplaneStateMissionObjective Land(MissionController mission, string description, Vector3 position)
    {
        return FlightScenes.Objective<AirplaneStateMissionObjective>(mission, description, position)
            .Set("_airplaneStates", new[] { Airplane.State.Landed });
    }

    private static AltitudeMissionObjective Climb(MissionController mission, string description, float altitude)
    {
        return FlightScenes.Objective<AltitudeMissionObjective>(mission, description, new Vector3(0f, altitude, 1500f))
            .Set("_targetAltitude", altitude);
    }

    private static Transform Track(string name, float speed, params Vector3[] points)
    {
        List<Transform> track = new List<Transform>();
        foreach (Vector3 point in points)
        {
            track.Add(FlightScenes.Point(name + track.Count, point, Vector3.zero));
        }
        return Ui.Add<FollowTrackAI>(name, null).Set("_track", track).Set("_speed", speed).transform;
    }

    private static void ValleyTour(MissionController mission)
    {
        TakeOff(mission);
        AcrobaticMissionObjective ring = FlightScenes.Ring(mission, "Fly through the tilted ring", new Vector3(0f, 100f, 2000f));
        ring.transform.eulerAngles = new Vector3(0f, 0f, 30f);
        ring.Set("_isAngle", true).Set("_maxDelta", 30f);
        FlightScenes.Star(new Vector3(0f, 80f, 1500f));
        Land(mission, "Land and stop", new Vector3(0f, 0f, 500f));
        FlightScenes.Checkpoint(new Vector3(0f, 100f, 1200f), 1);
    }

    private static void RidgeRun(MissionController mission)
    {
        mission.Set("_isTimedMission", true).Set("_missionTime", 150f);
        TakeOff(mission);
        FlightScenes.Ring(mission, "Fly through the ring", new Vector3(0f, 110f, 2500f));
        FlightScenes.Star(new Vector3(50f, 110f, 1800f));
        Land(mission, "Land and stop", new Vector3(0f, 0f, 500f));
        FlightScenes.Checkpoint(new Vector3(0f, 100f, 1200f), 1);
    }

    private static void ValleySpecial(MissionController mission)
    {
        TakeOff(mission);
        Climb(mission, "Climb to 500 ft", 150f);
        FlightScenes.Star(new Vector3(50f, 150f, 1200f));
        Land(mission, "Lower the gear and land", new Vector3(0f, 0f, 500f));
        mission.Set("_endCutseneCameraPosition", FlightScenes.Point("CutsceneCamera", new Vector3(60f, 20f, 200f), new Vector3(10f, -60f, 0f)))
            .Set("_endCutseneStartPosition", FlightScenes.Point("CutsceneStart", new Vector3(0f, 30f, -200f), Vector3.zero))
            .Set("_endCutseneEndPosition", FlightScenes.Point("CutsceneEnd", new Vector3(0f, 5f, 300f), Vector3.zero));
    }

    private static void CoastLanding(MissionController mission)
    {
        mission.Set("_airplaneStart", Resources.Load<AirplaneStartState>("StartStates/CoastApproach"));
        Land(mission, "Land on the runway and slow down", new Vector3(0f, 0f, 500f))
            .Set("_airplaneStates", new[] { Airplane.State.Landing, Airplane.State.LandingReduceSpeed, Airplane.State.Landed })
            .Set("_checkBySpeed", true);
        FlightScenes.Star(new Vector3(-50f, 130f, -1800f));
    }

    private static void CoastRace(MissionController mission)
    {
        mission.Set("_isRace", true);
        TakeOff(mission);
        float[] speeds = { 40f, 45f, 55f };
        for (int i = 0; i < speeds.Length; i++)
        {
            float x = 20f * (i + 1);
            Track("Racer" + (i + 1), speeds[i], new Vector3(x, 0f, 0f), new Vector3(x, 110f, 1500f), new Vector3(x, 110f, 3000f), new Vector3(x, 110f, 4500f));
        }
        for (int i = 1; i <= 3; i++)
        {
            FlightScenes.Ring(mission, "Race through ring " + i, new Vector3(0f, 110f, 1500f * i));
        }
        FlightScenes.Checkpoint(new Vector3(0f, 110f, 2000f), 1);
        FlightScenes.Star(new Vector3(-50f, 110f, 2250f));
    }

    private static void CoastSpecial(MissionController mission)
    {
        TakeOff(mission);
        Climb(mission, "Climb to 500 ft", 150f).Set("_isEngineFail", true);
        FlightScenes.Star(new Vector3(50f, 200f, 1300f));
        Land(mission, "Glide down and land on the bay", new Vector3(0f, 0f, 3000f));
        GameObject bay = Ui.Object("Bay", null);
        bay.tag = "Water";
        BoxCollider water = bay.AddComponent<BoxCollider>();
        water.center = new Vector3(0f, 0f, 3000f);
        water.size = new Vector3(2000f, 0.4f, 2000f);
    }

    private static void Follow(MissionController mission)
    {
        TakeOff(mission);
        Transform lead = Track("Lead", 45f, new Vector3(0f, 60f, 600f), new Vector3(0f, 110f, 2500f), new Vector3(800f, 110f, 4000f), new Vector3(1500f, 110f, 4500f));
        FlightScenes.Objective<FollowTargetMissionObjective>(mission, "Follow the lead plane", new Vector3(0f, 110f, 2500f))
            .Set("_target", lead.GetComponent<FollowTrackAI>());
        FlightScenes.Star(new Vector3(-50f, 110f, 1800f));
        Land(mission, "Land and stop", new Vector3(0f, 0f, 500f));
    }

    private static void PeakClimb(MissionController mission)
    {
        TakeOff(mission);
        Climb(mission, "Climb to 1000 ft in 40 seconds", 300f).Set("_isTimedObjective", true).Set("_time", 40f);
        FlightScenes.Star(new Vector3(-50f, 300f, 1600f));
        Land(mission, "Land and stop", new Vector3(0f, 0f, 500f));
    }

    private static void PeakDrop(MissionController mission)
    {
        TakeOff(mission);
        DropMissionObjective drop = FlightScenes.Objective<DropMissionObjective>(mission, "Drop the supplies on the camp", new Vector3(0f, 100f, 2500f));
        drop.tag = "DropZone";
        drop.Set("_isProgressMission", true);
        FlightScenes.Trigger(drop.gameObject, new Vector3(400f, 600f, 400f));
        FlightScenes.Star(new Vector3(-50f, 110f, 1800f));
        Land(mission, "Land and stop", new Vector3(0f, 0f, 500f));
    }

    private static void PeakSpecial(MissionController mission)
    {
        mission.Set("_airplaneStart", Resources.Load<AirplaneStartState>("StartStates/Summit")).Set("_isWingWalking", true).Set("_maxWingAngle", 30f);
        FlightScenes.Ring(mission, "Glide through the ring", new Vector3(0f, 210f, 1000f));
        FlightScenes.Star(new Vector3(50f, 150f, 1750f));
        FlightScenes.Ring(mission, "Glide through the last ring", new Vector3(0f, 80f, 2500f));
        Land(mission, "Land softly", new Vector3(0f, 0f, 3400f));
    }
}
