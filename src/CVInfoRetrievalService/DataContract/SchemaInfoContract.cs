using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CVInfoRetrievalService.DataContract
{
    class SchemaInfoContract
    {
    }

    [DataContract]
    public class ErrorObj
    {
        //code returned from API 400, 500, 201..
        [DataMember]
        public int errorCode;

        //string returned from API "success", "ecv_error_generic_server_error"
        [DataMember]
        public string errorMsg;
    }

    /************ REQUEST WRAPPERS ************/
    public class ConfigRequestWrapper
    {
        public List<ComponentRequestWrapper> componentRequest;
        public List<PropertyRequestWrapper> propertiesRequest;
    }

    public class ComponentRequestWrapper
    {
        // Type of config Component[initParams, updateProcessors, requestHandlers, searchComponent, queryParser, transformer]
        public ConfigComponentName configComponent;

        // Type of operation e.g. Create, Edit, Delete, List
        public ApiOperationType operationType;

        // Component object with details of what component to Create, Edit, Delete, List
        public BaseComponentObject componentInfo;

        // Status: used when a operation is applicable on the status of the component; 0 = Disabled, 1 = Enabled
        public int status;

        // Attribute: used when a operation is applicable on the attribute of the component; 0 = default, 1 = append, 2 = invariant
        public int attribute;
    }

    public class BaseComponentObject
    {
        public string name;
        public IDictionary<string, object> additionalParams { get; set; }
        public IDictionary<string, object> defaultParams { get; set; }
        public IDictionary<string, object> appendsParams { get; set; }
        public IDictionary<string, object> invariantsParams { get; set; }
    }

    public class PropertyRequestWrapper
    {
        public ConfigPropertyType configPropertyType;
        public ApiOperationType operationType;
        public BasePropertyObject componentInfo;
        public int status;
        public int attribute;
    }

    public class BasePropertyObject
    {
        public string name;
        public string value;
    }

    public class ConfigInfo
    {
        public Dictionary<string, BaseComponentObject> initParams;
        public Dictionary<string, BaseComponentObject> requestHandlers;
        public Dictionary<string, BaseComponentObject> updateProcessor;
        public Dictionary<string, BaseComponentObject> searchComponents;
        public Dictionary<string, BaseComponentObject> transformer;
        public Dictionary<string, BaseComponentObject> queryParser;
    }

    public class SchemaOperationResponse
    {
        public List<string> custom;
        public ErrorObj error;
    }
    /************ REQUEST WRAPPERS END ************/
    public class SchemaRequestWrapper
    {
        public List<FieldRequestWrapper> fieldObjects;
        public List<FieldRequestWrapper> dynamicFieldObjects;
        public List<CopyFieldRequestWrapper> copyFieldObjects;

        public AppMsg.IndexServerLanguage indexServerLanguage;
    }

    public class FieldRequestWrapper
    {
        public string fieldName;
        public ApiOperationType operation;
        public string dataType;
        public string defaultValue;
        public Features features;
    }

    public class CopyFieldRequestWrapper
    {
        public string sourceFieldName;
        public List<string> addDestFieldNames;
        public List<string> removeDestFieldNames;
    }

    public class Features
    {
        public bool Searchable { get; set; }
        public bool FacetOrExport { get; set; }
        public bool MultiValued { get; set; }
        public bool ShowInResults { get; set; }
        public bool Sorting { get; set; }
        public bool Required { get; set; }
        public bool SearchByDefault { get; set; }
        public bool RoundedValue { get; set; }
        public bool PathToken { get; set; }
        public bool UniqueKey { get; set; }
        public bool PartialSearch { get; set; }
        public bool LazyLargeField { get; set; }
        public bool EmailRecipientToken { get; set; }
        public bool EmailRecipientField { get; set; }
        public bool EntityField { get; set; }


    }

    [DataContract]
    public class SchemaField
    {
        //Field Name [Required]
        [DataMember]
        public String Name { get; set; } 

        //Native DotNet Datatype of this field [Optional]
        [DataMember]
        public Type NativeType { get; set; }

        //Datatype of this field [Optional]
        [DataMember]
        public String Type { get; set; }

        //Certifies that this is a Custom field. There is a different field Type for registering Custom fields [Optional]
        [DataMember]
        public Boolean IsCustom { get; set; }

        //Describes features if a field is indexed [Optional]
        [DataMember]
        public Boolean IsIndexed { get; set; }

        //Describes features if a field is stored [Optional]
        [DataMember]
        public Boolean IsStored { get; set; }

        //Describes features if the field can be multi-valued, i.e accept multiple values at one time [Optional]
        [DataMember]
        public Boolean IsMultiValued { get; set; }

        //Describes features of this field if it is docValue enabled or not. DocValue enabled fields are faster to 
        //search on then others.  Basically this is a columnar store [Optional]
        [DataMember]
        public Boolean IsDocValueEnabled { get; set; }

        //Describes certain features of a field being defaultable if no value has been provided during indexing [Optional]
        [DataMember]
        public Boolean IsDefaulted { get; set; }

        //Is this a dynamic field, because if a field is dynamic then it can have a suffix/prefix attached to it [Optional]
        [DataMember]
        public Boolean IsDynamicField { get; set; }

        [DataMember]
        public List<String> SourceCopyfields { get; set; }

        [DataMember]
        public List<String> DestCopyfields { get; set; }

        //If this a dynamicbase [Optional]
        [DataMember]
        public bool IsDynamicBase { get; set; }
    }

    [DataContract]
    public class SchemaCopyField
    {
        [DataMember]
        public String SourceField { get; set; }

        [DataMember]
        public String DestField { get; set; }
    }

    [DataContract]
    public class SchemaInfo
    {
        // This is a representation of all the fields of a schema along with their features
        [DataMember]
        public IDictionary<String, SchemaField> SchemaField { get; set; }

        // This is a representation of all the copyfields that exist in the schema
        [DataMember]
        public IEnumerable<SchemaCopyField> solrCopyfield { get; set; }

        [DataMember]
        public IEnumerable<String> SolrFieldDataType { get; set; }

        // This is the default Search Field that has been configured in the schema
        [DataMember]
        public String DefaultSearchFieldName { get; set; }

    }

}
