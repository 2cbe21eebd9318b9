/// <summary>
/// The kinds of NPC that NpcAsset holds.
/// </summary>
public class NpcTypes
{
    public enum NpcType { footPassangers, bosses }
}
