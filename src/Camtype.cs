/// <summary>
/// Camera setup chosen with cCambox.SetCameraType.
/// </summary>
public enum Camtype
{
    Game,
    Worldmap,
    Lobby,
}
