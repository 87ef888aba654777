/// <summary>
/// Menu form whose behaviour is wholly FormBase's form-stack handling.
/// </summary>
public class FormStats : FormBase
{
}
