/// <summary>
/// Versus form that stores the last clicked hero index and otherwise acts as FormBase.
/// </summary>
public class FormVersus : FormBase
{
    public int currentHeroIndex;

    public void OnClickHero(int index)
    {
        this.currentHeroIndex = index;
    }
}
