/*
 * Building view that exposes a multi-target defense component.
 */
using Core.MVC;
using UnityEngine;

public class ViewTargetsDefense : ViewBuilding
{
    public ViewTargetsDefens targets;
}
