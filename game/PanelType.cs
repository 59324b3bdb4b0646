/// <summary>
/// The screen that asked PanelIsBuy for a purchase.
/// </summary>
public enum PanelType
{
    PanelSelectAoteman,
    PanelSelectPet,
    PanelPetUpdate,
    PanelChapterGoal,
    PanelWeapon,
    PanelSkill
}
