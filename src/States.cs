/// <summary>
/// Phases a game can be in: idle, running, paused or over.
/// </summary>
public enum States{
	Idle,
	Running,
	Paused,
	Gameover,
}
