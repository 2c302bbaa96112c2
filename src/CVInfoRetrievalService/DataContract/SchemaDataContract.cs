/*
 * Enumerations for schema and configuration requests: the kind of API change, whether a config
 * property is user-defined or default, and the component kind.
 */
namespace CVInfoRetrievalService.DataContract
{
    public enum ApiOperationType
    {
         NONE,
         ADD,
         UPDATE,
         DELETE
    };

    public enum ConfigPropertyType
    {
        USER_DEFINED,
        DEFAULT,
    };

    public enum ConfigComponentName
    {
        REQUESTHANDLER,
        INITPARAMS,        
        UPDATEPROCESSOR,
        SEARCHCOMPONENT,
        TRANSFORMER,
        QUERYPARSER,
    };

}
