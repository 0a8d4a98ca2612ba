/*
 * Empty UIScreen type that HomeUIController shows as the hangar view.
 */
using UnityEngine;

public class HangarScreen : UIScreen {
    
}
