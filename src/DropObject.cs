using UnityEngine;

public class DropObject : MonoBehaviour
{
}
