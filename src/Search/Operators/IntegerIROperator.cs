namespace Pelvevel.InfoRetrieval.Search.Operators
{
}
