/// <summary>
/// Something that can be hurt: characters, breakable props, locks and explosives.
/// </summary>
public interface DamageTarget
{
    void DealDamage(int amount);

    void DealNonLethalDamage(int amount);

    bool IsUnconcious();

    bool IsDead();
}
