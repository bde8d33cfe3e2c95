/*
 * Bundles a launcher, its ray info and the raycast hit, with separate classes for 3D and 2D
 * physics.
 */
using UnityEngine;

public class ArcReactorHitInfo
{
    public ArcReactor_Launcher launcher;
    public ArcReactor_Launcher.RayInfo rayInfo;
    public RaycastHit raycastHit;
}

public class ArcReactorHitInfo2D
{
    public ArcReactor_Launcher2D launcher;
    public ArcReactor_Launcher2D.RayInfo rayInfo;
    public RaycastHit2D raycastHit;
}
