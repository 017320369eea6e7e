namespace Assets.Scripts.UI
{
    /// <summary>
    /// Ids of the forms that UIManager opens. Values start at 1, so a form that UIManager has not
    /// shown keeps an id that names no form.
    /// </summary>
    public enum UIFormId
    {
        UIMainForm = 1,
        UIRoleSelectBar,
        UIUserCheckForm,
        UIItemAccessForm,
        UIPetShopForm,
        UISetForm,
        PayForWhiteAcocunt,
        UIBetaPlayerConfirm,
        UIPetForm,
        UISkillForm,
        UISkillEvolutionForm,
        UIBuffListForm,
        UIChangeEquipForm,
        UIDecomposeForm
    }
}
