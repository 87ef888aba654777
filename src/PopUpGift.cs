/// <summary>
/// Popup form with no members; FormBase handles its opening and closing.
/// </summary>
public class PopUpGift : FormBase
{
}
