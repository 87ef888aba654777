/// <summary>
/// Popup form that relies wholly on FormBase for its stack handling.
/// </summary>
public class PopUpVersus : FormBase
{
}
