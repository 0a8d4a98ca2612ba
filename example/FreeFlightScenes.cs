/*
 * Builds the region 1 free-flight scene on top of FlightScenes.Level, then adjusts the frame that
 * Level made by finding "MapBounds" and "Level" under the names Level gave them, so Level must run
 * first. It places a water box for the bay and three spots on the z axis. It adds two rescue
 * areas, each paired with a drop zone 1000 to the south, and objective creators on the Spots
 * object that receive the area and zone lists. Checkpoint ids are kept apart: air currents use 11
 * to 16, the northward checkpoints 1 to 3.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Region 1's free flight, as its scene file would hold it: the level's frame with the mission
/// offers window, the free-flight controller, three spots on a line north (two airfields, then a
/// bay), rescue areas and drop zones on that line and off it, balloons, air currents that are also
/// checkpoints, and checkpoints on the way north.
/// </summary>
public static class FreeFlightScenes
{
    public static void Register()
    {
        Host.RegisterScene("R1FreeFlight", Build);
    }

    private static void Build()
    {
        Transform root = FlightScenes.Level();
        GameObject.Find("MapBounds").transform.position = new Vector3(0f, 0f, 5000f);
        Ui.Set(GameObject.Find("MapBounds").GetComponent<MapBounds>(), "_size", new Vector3(18000f, 3000f, 18000f));
        // The offers window is built under the UI root that Level returned and handed to the
        // LevelController.
        Ui.Set(GameObject.Find("Level").GetComponent<LevelController>(), "_freeFlightMissionScreen", Offers(root));
        FreeFlightController freeFlight = Ui.Add<FreeFlightController>("FreeFlight", null);
        Ui.Set(freeFlight, "_overviewCameraPosition", FlightScenes.Point("Overview", new Vector3(300f, 300f, 4000f), new Vector3(20f, 0f, 0f)));
        Ui.Set(freeFlight, "_airplaneStart", Resources.Load<AirplaneStartState>("StartStates/FreeFlightGlider"));
        // The water box is centred at z 11000 and 4000 long, so it spans z 9000 to 13000. It is
        // 1500 wide and 2 high around y -0.5, so its top is at y 0.5, the height where Blue Bay
        // sits at z 12000.
        BoxCollider water = Ui.Object("Bay", null).AddComponent<BoxCollider>();
        water.tag = "Water";
        water.center = new Vector3(0f, -0.5f, 11000f);
        water.size = new Vector3(1500f, 2f, 4000f);

        Transform spots = Ui.Object("Spots", null).transform;
        // Green Valley faces north with heading 0. Pine Ridge and Blue Bay use 180, so they face
        // back south.
        Spot(spots, "Green Valley", MissionSpot.SpotPlaceType.Ground, new Vector3(0f, 0f, 0f), 0f);
        Spot(spots, "Pine Ridge", MissionSpot.SpotPlaceType.Ground, new Vector3(0f, 0f, 8000f), 180f);
        Spot(spots, "Blue Bay", MissionSpot.SpotPlaceType.Water, new Vector3(0f, 0.5f, 12000f), 180f);
        List<RescueArea> areas = new List<RescueArea>();
        List<MissionArea> zones = new List<MissionArea>();
        // The first area lies on the z line between Green Valley and Pine Ridge; the second is off
        // the line at x -2500.
        foreach (Vector3 at in new[] { new Vector3(0f, 0f, 4000f), new Vector3(-2500f, 0f, 9000f) })
        {
            RescueArea area = Ui.Add<RescueArea>("RescueArea", null, false);
            area.transform.position = at;
            Ui.Set(area, "_situationDescription", "A hiker is lost in the hills: fly through the ring above them");
            Ui.Set(area, "_characters", new List<GameObject> { Ui.Object("Hiker", area.transform, false), Ui.Object("Climber", area.transform, false) });
            // A capsule trigger, radius 200 and height 600, with Unity's default upright axis.
            CapsuleCollider ring = area.gameObject.AddComponent<CapsuleCollider>();
            ring.isTrigger = true;
            ring.radius = 200f;
            ring.height = 600f;
            areas.Add(area);
            MissionArea zone = Ui.Add<MissionArea>("DropZone", null, false);
            zone.tag = "DropZone";
            // Each drop zone sits 1000 south of its rescue area: z 4000 gives 3000, and z 9000
            // gives 8000.
            zone.transform.position = at + new Vector3(0f, 0f, -1000f);
            Ui.Set(zone, "_situationDescription", "Drop supplies to the camp");
            // The drop zone's trigger is a column 400 across and 1200 high.
            FlightScenes.Trigger(zone.gameObject, new Vector3(400f, 1200f, 400f));
            zones.Add(zone);
        }
        // One 1x1 texture is shared as the icon by all three objective creators on the Spots
        // object.
        Texture2D icon = new Texture2D(1, 1);
        Ui.Set(spots.gameObject.AddComponent<PassengersObjectiveCreator>(), "_icon", icon);
        Ui.Set(spots.gameObject.AddComponent<RescueObjectiveCreator>(), "_icon", icon);
        Ui.Set(spots.GetComponent<RescueObjectiveCreator>(), "_areas", areas);
        Ui.Set(spots.gameObject.AddComponent<DropObjectiveCreator>(), "_icon", icon);
        Ui.Set(spots.GetComponent<DropObjectiveCreator>(), "_zones", zones);

        Transform balloons = Ui.Add<BalloonManager>("Balloons", null).transform;
        balloons.position = new Vector3(0f, 200f, 5000f);
        Transform currents = Ui.Add<PushUpAirCurrents>("AirCurrents", null).transform;
        currents.position = new Vector3(0f, 0f, 5000f);
        // Each pass adds one balloon and one air current. The current's CheckpointTrigger id is 10
        // + i, giving 11 to 16, and its trigger column is 3000 high.
        for (int i = 1; i <= 6; i++)
        {
            Ui.Add<VisibleOnRadar>("Balloon", balloons);
            GameObject current = Ui.Add<PushUpAirTrigger>("AirCurrent", currents).gameObject;
            Ui.Set(current.AddComponent<CheckpointTrigger>(), "_id", 10 + i);
            FlightScenes.Trigger(current, new Vector3(400f, 3000f, 400f));
        }
        // z takes 2000, 4000 and 6000, and z / 2000 gives checkpoint ids 1, 2 and 3.
        for (int z = 2000; z <= 6000; z += 2000)
        {
            FlightScenes.Checkpoint(new Vector3(0f, 100f, z), z / 2000);
        }
    }

    /// <summary>
    /// An airport or a landing place on water: the spot's area along its heading, its icon, its
    /// radar mark and where the plane starts.
    /// </summary>
    private static void Spot(Transform parent, string name, MissionSpot.SpotPlaceType type, Vector3 position, float heading)
    {
        // The spot is rotated to its heading. The trigger's center is local, so the box turns with
        // the spot.
        MissionSpot spot = Ui.Add<MissionSpot>(name, parent);
        spot.transform.position = position;
        spot.transform.eulerAngles = new Vector3(0f, heading, 0f);
        // A box 3000 long with its center at local z 1000 spans local z -500 to 2500: north of the
        // spot at heading 0, south of it at heading 180.
        FlightScenes.Trigger(spot.gameObject, new Vector3(500f, 100f, 3000f)).center = new Vector3(0f, 0f, 1000f);
        spot.gameObject.AddComponent<VisibleOnRadar>();
        MissionSpotIcon icon = Ui.Add<MissionSpotIcon>("Icon", spot.transform);
        List<MissionSpotIcon.TypeIcon> icons = new List<MissionSpotIcon.TypeIcon>();
        // One TypeIcon per mission type, each pointing at an object under Icon named after the
        // enum value.
        foreach (MissionSpot.MissionType t in new[] { MissionSpot.MissionType.Passenger, MissionSpot.MissionType.Rescue, MissionSpot.MissionType.Drop, MissionSpot.MissionType.Coin, MissionSpot.MissionType.PassengerWater })
        {
            MissionSpotIcon.TypeIcon entry = new MissionSpotIcon.TypeIcon();
            Ui.Set(entry, "_type", t);
            Ui.Set(entry, "_icon", Ui.Object(t.ToString(), icon.transform));
            icons.Add(entry);
        }
        Ui.Set(icon, "_icons", icons);
        Ui.Set(spot, "_icon", icon);
        Ui.Set(spot, "_spotType", type);
        Ui.Set(spot, "_spotName", name);
        // The spawn point shares the spot's position and heading, so the plane starts facing along
        // the spot's area.
        Ui.Set(spot, "_airplaneSpawnPoint", FlightScenes.Point("SpawnPoint", position, new Vector3(0f, heading, 0f)));
    }

    /// <summary>
    /// The window of the offers at a spot: three items, each chosen by its button.
    /// </summary>
    private static FreeFlightMissionScreen Offers(Transform root)
    {
        FreeFlightMissionScreen offers = Ui.Add<FreeFlightMissionScreen>("Missions", root, false);
        List<GameObject> items = new List<GameObject>();
        // Three items, Mission1 to Mission3, in the order of _items. Each item's Choose button
        // calls OnClick on that item's own UIEventListener.
        for (int i = 1; i <= 3; i++)
        {
            GameObject item = Ui.Object("Mission" + i, offers.transform);
            Ui.Label("Description", item.transform, "");
            Ui.Label("Reward", item.transform, "");
            Ui.Label("SmallPlane", item.transform, "Several trips needed");
            Ui.Button("Choose", item.transform, item.AddComponent<UIEventListener>(), "OnClick");
            items.Add(item);
        }
        Ui.Set(offers, "_items", items);
        return offers;
    }
}
