/// <summary>
/// Boss AI with an empty upgrade that never decides on any action.
/// </summary>
public class AIJGeil : AI
{
    protected override void Upgrade()
    {
    }

    public override void AutoDecision()
    {
        if (sleep)
            return;

        if (!DecAction)
            return;
    }
}
