// Parameter type of IMoveStartedCallBack.MoveStarted; nothing in the game uses a member of it.
public class SgoMove
{
}
