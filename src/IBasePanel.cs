namespace drabeZa
{
    /// <summary>
    /// What UIManager calls on a panel.
    /// </summary>
    public interface IBasePanel
    {
        void SetCom(MainMono com);
        void Create(panelLevel _level);
        void RemoveAtAll();
        void DestroyMyself();
    }
}
