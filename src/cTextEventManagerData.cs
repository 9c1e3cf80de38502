/// <summary>
/// Holds a kind string and a fuku number behind plain setters and getters. Both the constructor and
/// InitData reset them to "kurumi" and 0.
/// </summary>
public class cTextEventManagerData
{
    private string kind;
    private int fuku;

    public cTextEventManagerData()
    {
        InitData();
    }

    public void InitData()
    {
        kind = "kurumi";
        fuku = 0;
    }

    public void SetKind(string set_kind)
    {
        kind = set_kind;
    }

    public void SetFuku(int set_fuku)
    {
        fuku = set_fuku;
    }

    public string GetKind()
    {
        return kind;
    }

    public int GetFuku()
    {
        return fuku;
    }
}
