/*
 * Closes the current game session, then pauses game time detection, when run.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;

public class GoBackToMenuCommand : CommandBehaviour
{
    public override string Name { get; set; }

    public override void Run()
    {
        Game.Instance.CloseGameSession();
        GameTimeDetection.GameTimePause();
    }
}
