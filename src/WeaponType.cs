/// <summary>
/// The kind of weapon an Item is, a gun or a chainsaw.
/// </summary>
public enum WeaponType
{
    Gun,
    ChainSaw
}
