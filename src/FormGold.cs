/// <summary>
/// FormBase menu form with no members; the base form-stack handling applies.
/// </summary>
public class FormGold : FormBase
{
}
