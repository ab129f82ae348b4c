// Parameter type of ICardCallBack.CardPicked; nothing in the game uses a member of it.
public class CardMove
{
}
