/// <summary>
/// Declares an internal subclass that adds no members and keeps all inherited behaviour.
/// </summary>
internal class ControllerAsset_Avion : ControllerAssets_Asset3dAnimationPTW
{
    

}
