/*
 * Star map marker that adds nothing; its behaviour comes from the inherited marker classes.
 */
using UnityEngine;
using UFrame;

public class StarUiMapMarker : StarUiMapMarkerViewBase
{
    
}
