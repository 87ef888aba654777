/// <summary>
/// Popup form that inherits its stack and Escape handling from FormBase.
/// </summary>
public class PopUpGold : FormBase
{
}
