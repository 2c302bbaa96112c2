using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Pelvevel.InfoRetrieval;

using Pelvevel.InfoRetrieval.Search.Utils;

namespace Pelvevel.InfoRetrieval
{

    /// <summary>
    /// Defines a parameter sent to a host along with its value and type.
    /// </summary>
    [DataContract]
    public class IRParameter
    {
        /// <summary>
        /// Constructor for IRParamater Link
        /// </summary>
        public IRParameter()
        {
            Param = string.Empty;
            Value = string.Empty;
            TypeVal = new ValueType();
        }

        /// <summary>
        /// Copy construcotr for IRParameter
        /// </summary>
        /// <param name="param"></param>
        public IRParameter(IRParameter param)
        {
            Param = param.Param;
            Value = param.Value;
            TypeVal = new ValueType(param.TypeVal);
        }

        /// <summary>
        /// The parameter to be sent to the host
        /// </summary>
        [DataMember]
        public string Param { get; set; }

        /// <summary>
        /// Value to be used for the parameter
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Defines the specific ValueType for the Param
        /// </summary>
        [DataMember]
        public ValueType TypeVal { get; set; }
    }

    /// <summary>
    /// Extended ValueType to hold LinkBased Modifieres
    /// </summary>
    [DataContract]
    public class ValueType
    {
        /// <summary>
        /// <see cref="ValueDataType"/>
        /// </summary>
        [DataMember]
        public ValueDataType ValTyp;

        /// <summary>
        /// Default Ctor for ValueType
        /// </summary>
        public ValueType()
        {
            Modifiers = new HashSet<Modifier>(new ModifierComparer());
        }

        /// <summary>
        /// Copy Ctor for ValueType.
        /// </summary>
        /// <param name="valTyp"></param>
        public ValueType(ValueType valTyp)
        {
            if (valTyp != null)
            {
                Modifiers = new HashSet<Modifier>(valTyp.Modifiers, new ModifierComparer());
                ValTyp = valTyp.ValTyp;
            }
        }

        /// <summary>
        /// Inserts a modifier for the type.
        /// Currently supported field types are Slice and Date.
        /// FIELD      |    ValueType      |       Val   
        /// Slice          atOffset            nth Slice
        /// Slice          sliceInDay          X/sliceSizeInDay : X=true/false
        /// Slice          derivedFrom         SliceNumber
        /// Date           atRange             fileName/currentTime:X/X
        ///                                    X(int) can be negative or positive     
        /// Date           atTime              fileName
        /// </summary>
        /// <param name="field">Field that needs the modifer</param>
        /// <param name="val">Value associated</param>
        public void InsertModifier(string field, string val, ValueDataType modvaltype)
        {
            if (this.Modifiers == null)
            {
                Modifiers = new HashSet<Modifier>(new ModifierComparer());
            }

            if (string.IsNullOrEmpty(field) || string.IsNullOrEmpty(val))
            {
                return;
            }
            
            Modifier link = new Modifier(field, val, modvaltype);
            Modifiers.Remove(link);
            Modifiers.Add(link);
        }

        /// <summary>
        /// Gets the modifiers
        /// </summary>
        [DataMember]
        public HashSet<Modifier> Modifiers { get; set; }
    }

    /// <summary>
    /// Defines a structure that keeps information about a host.
    /// </summary>
    [DataContract]
    public class HostInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HostInfo()
        {
            ID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HostInfo(HostInfo refHostInfo)
        {
            ID = refHostInfo.ID;
            Host = refHostInfo.Host;
            Port = refHostInfo.Port;
            PortOffset = refHostInfo.PortOffset;
            URL = refHostInfo.URL;
            Name = refHostInfo.Name;
            IsCloud = refHostInfo.IsCloud;
            if (refHostInfo.Collections != null)
            {
                Collections = refHostInfo.Collections.ToList();
            }

            BaseContext = refHostInfo.BaseContext;
            if (!string.IsNullOrEmpty(refHostInfo.Context))
            {
                Context = refHostInfo.Context;
            }

            if (refHostInfo.Params != null)
            {
                Params = new List<IRParameter>(refHostInfo.Params);
            }

            SchemaVersion = refHostInfo.SchemaVersion;
        }

        /// <summary>
        /// Host Name
        /// </summary>
        [DataMember]
        public string Host { get; set; }

        /// <summary>
        /// Port
        /// </summary>
        [DataMember]
        public uint Port { get; set; }

        /// <summary>
        /// Port offset
        /// </summary>
        [DataMember]
        public uint PortOffset { get; set; }

        /// <summary>
        /// URL
        /// </summary>
        [DataMember]
        public string URL { get; set; }

        /// <summary>
        /// List of parameters required in the URL
        /// </summary>
        [DataMember]
        public List<IRParameter> Params { get; set; }

        /// <summary>
        /// Name of the host
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ID of the host
        /// </summary>
        [DataMember]
        public string ID { get; set; }

        /// <summary>
        /// The context for the host.
        /// ie ServiceAPIv2
        /// </summary>
        [DataMember]
        public string Context { get; set; }

        /// <summary>
        /// The base context for the Host
        /// ie http://localhost
        /// </summary>
        [DataMember]
        public string BaseContext { get; set; }

        /// <summary>
        /// Whether the host is a cloud host.
        /// </summary>
        [DataMember]
        public bool IsCloud { get; set; }

        /// <summary>
        /// The collections available on the host
        /// </summary>
        [DataMember]
        public List<string> Collections { get; set; }

        /// <summary>
        /// Stores the Schema version used - Used in Schema mapping.
        /// </summary>
        [DataMember]
        public int SchemaVersion { get; set; }
    }

    // Extend the base value type

    /// <summary>
    /// Modifiers to Field
    /// </summary>
    [DataContract]
    public class Modifier
    {
        /// <summary>
        /// <see cref="ValueDataType"/>
        /// </summary>
        [DataMember]
        public ValueDataType ValTyp;

        /// <summary>
        /// Defualt Ctor for Modifier
        /// </summary>
        public Modifier()
        {
            ValTyp = ValueDataType.literal;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="field">Field that needs a modifier</param>
        /// <param name="val">Value to be used for the modifier</param>
        /// <param name="valTyp">Value type to be used <see cref="ValueDataType"/></param>
        public Modifier(string field, string val, ValueDataType valTyp)
        {
            Field = field;
            Val = val;
            ValTyp = valTyp;
        }

        /// <summary>
        /// Field that needs a modifier
        /// </summary>
        [DataMember]
        public string Field { get; set; }

        /// <summary>
        /// Value to associated with the field modifier.
        /// </summary>
        [DataMember]
        public string Val { get; set; }
    }

    /// <summary>
    /// Comparer class to compare modifiers basd on the field names
    /// Used by the HashSet of Modifier to compare when modifiers on the same field need to get merged/replaced.
    /// </summary>
    public class ModifierComparer : IEqualityComparer<Modifier>
    {
        /// @copydoc
        public bool Equals(Modifier lhs, Modifier rhs)
        {
            if (lhs == null || rhs == null)
            {
                return true;
            }

            return (!string.IsNullOrEmpty(lhs.Field) && !string.IsNullOrEmpty(rhs.Field)
                    && string.Compare(lhs.Field, rhs.Field, true) == 0);
        }

        /// @copydoc
        public int GetHashCode(Modifier op)
        {
            //Check whether the object is null 
            if (op != null)
            {
                //Get hash code for the Field field if it is not null.
                return op.Field == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(op.Field);
            }
            else
            {
                return GetHashCode();
            }
        }
    }
}
