namespace Belnetor.Excel
{
    /// <summary>
    /// Registers an automation add-in (the worksheet functions) to load with Excel.
    /// </summary>
    public interface IAutomationAddInRegister
    {
        void Register(int excelVersion, string progId);
    }
}
