/// <summary>
/// FormBase menu form with no members; it opens and closes as inherited.
/// </summary>
public class FormPlayMode : FormBase
{
}
