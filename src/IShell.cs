namespace VS2ThemeEditor
{
    /// <summary>
    /// The root view model: the bootstrapper asks MEF for the part exported under this contract.
    /// </summary>
    public interface IShell
    {
    }
}
