using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// This is an extension to the QueryRefinement class.
    /// </summary>
    [DataContract]
    public class DataGroup
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public DataGroup()
        {
            refinementInfo = new List<DataBag>();
        }

        /// <summary>
        /// Add engine specific Query Refinement logic supporting data.
        /// </summary>
        /// <param name="id">Could be an id that ties to the Query refinement engine logic</param>
        /// <param name="name">Optional Name </param>
        /// <param name="data">Data being handed back to query refinement engine</param>
        /// <param name="metaData">Optional additinal information can be URIs, categories, highlighting, etc.</param>
        public void AddInfoForQueryRefinement(string id, string name, object data, List<object> metaData)
        {
            if (data == null || string.IsNullOrEmpty(id))
            {
                return;
            }

            if (refinementInfo == null)
            {
                refinementInfo = new List<DataBag>();
            }

            DataBag refBag = new DataBag();
            refBag.Data = data;
            refBag.ID = id;
            refBag.Name = name;
            refBag.MetaData = metaData;
            refinementInfo.Add(refBag); 
        }

        /// <summary>
        /// <see cref="DataBag"/> List of all the query refinement data along with any metaData
        /// Only the Data portion of the bag matters for reloading from the caller's perspective.
        /// </summary>
        [DataMember]
        public ICollection<DataBag> InfoForQueryRefinement
        {
            get
            {
                if (refinementInfo == null)
                {
                    refinementInfo = new List<DataBag>();
                }
                return refinementInfo;
            }
        }

        // Defines the internal data.
        protected List<DataBag> refinementInfo;
    }

    /// <summary>
    /// Defines the structure for Query Refinement information.
    /// </summary>
    [DataContract]
    public class DataBag
    {
        /// <summary>
        /// Id required to identify what this information is for.
        /// </summary>
        [DataMember]
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Name associated with the Information
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Actual data bag.
        /// </summary>
        [DataMember]
        public object Data
        {
            get;
            set;
        }

        /// <summary>
        /// Could include URI, Highlighting information/etc.
        /// </summary>
        [DataMember]
        public List<object> MetaData
        {
            get;
            set;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public DataBag()
        {

        }
    }
}
