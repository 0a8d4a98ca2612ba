/*
 * A mission area that, on activation, places one randomly chosen character on the ground inside
 * its capsule and shows it. On deactivation it hides every character.
 */
using System.Collections.Generic;
using UnityEngine;

public class RescueArea : MissionArea
{
    [SerializeField]
    private List<GameObject> _characters;

    public override void Activate()
    {
        base.Activate();
        // Characters shown by an earlier Activate are not hidden here; only Deactivate hides them.
        var go = _characters[Random.Range(0, _characters.Count)];
        go.transform.position = RandomPlace();
        go.SetActive(true);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        foreach (var character in _characters)
        {
            character.SetActive(false);
        }
    }

    Vector3 RandomPlace()
    {
        var capsule = GetComponent<CapsuleCollider>();
        // Picks a random horizontal point within the capsule radius, around the capsule center
        // offset by the object's position. The vertical position is ignored.
        var circlePoint = Random.insideUnitCircle * capsule.radius;
        var areaCenter = new Vector2(capsule.center.x + capsule.transform.position.x, capsule.center.z + capsule.transform.position.z);
        RaycastHit hit = new RaycastHit();
        // The ray is cast straight down from height 10000 against CollisionMask, so the character
        // lands on the surface below that point.
        var ray = new Ray(new Vector3(areaCenter.x + circlePoint.x, 10000, areaCenter.y + circlePoint.y), -Vector3.up);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, CollisionMask))
        {
            return hit.point;
        }
        // If the ray hits nothing, the capsule's center is returned as the position.
        return capsule.transform.position + capsule.center;
    }
}
