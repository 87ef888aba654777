/// <summary>
/// Popup form that adds nothing to FormBase and is stacked like any form.
/// </summary>
public class PopUpEquip : FormBase
{
}
