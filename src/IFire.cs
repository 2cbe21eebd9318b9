/// <summary>
/// What Fire burns: fire damage lowers its health, and it catches fire only at FireResistance 0.
/// </summary>
public interface IFire
{
    float FireResistance { get; }

    void DealFireDamage(float damage);
}
