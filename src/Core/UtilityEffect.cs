/*
 * Lists the utility card effects, and Player.PlayCard handles each one.
 */
namespace Core
{
    public enum UtilityEffect {
        IncreaseArmor, 
        IncreaseAttack, 
        IncreaseAccuracy, 
        DrawCards,
        RepairBreach
    }
}
