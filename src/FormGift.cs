/// <summary>
/// Menu form that relies on FormBase for opening, closing and Escape.
/// </summary>
public class FormGift : FormBase
{
}
