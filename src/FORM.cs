/// <summary>
/// Player and gate shapes, in the order OnClickFormChange steps through them.
/// </summary>
public enum FORM
{
    cube,
    sphere,
    tetra
}
