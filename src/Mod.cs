/// <summary>
/// The monster that SpawnMod sends: an obstacle with nothing of its own.
/// </summary>
public class Mod : ObstacleBehaviour {
}
