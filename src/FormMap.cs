/// <summary>
/// Menu form that inherits all its behaviour from FormBase and adds none.
/// </summary>
public class FormMap : FormBase
{
}
