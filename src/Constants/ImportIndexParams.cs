namespace Pelvevel.InfoRetrieval.Constants
{
    /// <summary>
    /// Keys of the extra parameters that IQueryLayer.ImportIndex takes.
    /// </summary>
    public enum ImportIndexParams
    {
    }
}
