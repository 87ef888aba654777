/// <summary>
/// Popup form adding no members to FormBase's open, close and Escape behaviour.
/// </summary>
public class PopUpUpgrade : FormBase
{
}
