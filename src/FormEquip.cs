/// <summary>
/// Menu form that uses FormBase's opening, closing and Escape handling unchanged.
/// </summary>
public class FormEquip : FormBase
{
}
