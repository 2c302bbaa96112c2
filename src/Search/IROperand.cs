/*
 * Holds two pieces of the query model: a static table mapping criteria group names to the field
 * names they cover, and the concrete expression-tree node IROperand. An IROperand chooses its
 * child collection once, at construction, from its flags and identity: a HashSet keyed by ID or by
 * Name when children must be unique, otherwise a List that keeps duplicates. Children are walked
 * through one enumerator stored on the node and shared by GetNextOperand, GetOperand and
 * GetNextOperand(name), so those calls continue from each other's position until ResetOperand or a
 * removal.
 */
using Pelvevel.InfoRetrieval.Manager;
using Pelvevel.InfoRetrieval.Search.Operators;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvevel.InfoRetrieval.Search
{
    /// <summary>
    /// Group names map to sets of field names; the static constructor fills the table once per
    /// application domain before first use.
    /// </summary>
    public class CriteriaGroupMapMgr
    {
        internal static Dictionary<string, HashSet<string>> map;
        /// <summary>
        /// Each Populate method registers its group with Dictionary.Add, which throws on a repeated
        /// key, so every group can be registered only once.
        /// </summary>
        static CriteriaGroupMapMgr()
        {
            map = new Dictionary<string, HashSet<string>>();
            PopulateSecurityGroup();
            PopulateCommon();
            PopulateEmailGroup();
            PopulateXchgGroup();
            PopulateLNGroup();
            PopulateFilesysGroup();
            PopulateSharePointGroup();
            PopulateXchgOLGroup();
            PopulateOLFilesysGroup();
        }

        /// <summary>
        /// Recreates an empty table if map, which is internal and writable, has been set to null;
        /// keys and members are matched case-sensitively because the dictionary and sets use the
        /// default string comparer.
        /// </summary>
        public static Dictionary<string, HashSet<string>> CriteriaGrouphashSet
        {
            get
            {
                if (map == null)
                    map = new Dictionary<string, HashSet<string>>();
                return map;
            }
        }

        private static void PopulateCommon()
        {
            HashSet<string> cmnSet = new HashSet<string>();
            cmnSet.Add("APPID");           

            cmnSet.Add("PROCESSINGERROR");
            cmnSet.Add("SIZEINKB");
            cmnSet.Add("MODIFIEDTIME");
            cmnSet.Add("JOBID");
            cmnSet.Add("CIJOBID");
            cmnSet.Add("BACKUPTIME");
            cmnSet.Add("BODY");
            cmnSet.Add("CISTATE");
            cmnSet.Add("AFILEID");
            cmnSet.Add("AFILEOFFSET");
            cmnSet.Add("AFILELENGTH");
            cmnSet.Add("USERTAGPAIRS");
            cmnSet.Add("TAGS");
            map.Add("COMMON", cmnSet);
        }
        private static void PopulateEmailGroup()
        {
            HashSet<string> emailSet = new HashSet<string>();
            emailSet.Add("EMAIL_MBNAME");
            emailSet.Add("EMAIL_SUBJECT");
            emailSet.Add("FILE_NAME");

            emailSet.Add("EMAIL_RECEIVETIME");
            emailSet.Add("EMAIL_ATTACHEDTO");
            emailSet.Add("EMAIL_ATTACHMENTS");
            emailSet.Add("EMAIL_TO");
            emailSet.Add("EMAIL_FROM");
            emailSet.Add("EMAIL_CC");
            emailSet.Add("EMAIL_BCC");
            emailSet.Add("LINKS");
            emailSet.Add("LINKOWNERS");
            emailSet.Add("OWNER");
            emailSet.Add("EMAIL_SMTPTO");

            emailSet.Add("EMAIL_SMTPFROM");
            emailSet.Add("EMAIL_SMTPCC");
            emailSet.Add("EMAIL_SMTPBCC");
            emailSet.Add("EMAIL_RECIPIENTLIST");
            emailSet.Add("EMAIL_FROMRECIPIENTLIST");

            emailSet.Add("EMAIL_ATTACHMENTNAME");
            emailSet.Add("EMAIL_MSGFLAGS");
            emailSet.Add("CI_MIME");
            emailSet.Add("FOLDER");            
            emailSet.Add("APPTYPE");
            map.Add("EMAIL", emailSet);
        }
       
        /// <summary>
        /// APPID also appears in COMMON; each group has its own set, so one field can belong to
        /// several groups.
        /// </summary>
        private static void PopulateSecurityGroup()
        {
            HashSet<string> cmnSecurityGroup = new HashSet<string>();
            cmnSecurityGroup.Add("COMMCELLNO");
            cmnSecurityGroup.Add("APPID");                       
            map.Add("SECURITY", cmnSecurityGroup);
        }

        private static void PopulateXchgGroup()
        {
            
        }
        private static void PopulateLNGroup()
        {
        }
        /// <summary>
        /// OWNER, FOLDER and APPTYPE also sit in EMAIL, and SIZEINKB in COMMON.
        /// </summary>
        private static void PopulateFilesysGroup()
        {
            HashSet<string> fsSet = new HashSet<string>();
            fsSet.Add("OWNER");
            fsSet.Add("FILE_READACLS");
            fsSet.Add("FILE_DENYACLS");
            fsSet.Add("APPTYPE");
            fsSet.Add("FOLDER");
            fsSet.Add("SIZEINKB");
            map.Add("FILESYSTEM", fsSet);
        }
        private static void PopulateSharePointGroup()
        {
        }
        private static void PopulateXchgOLGroup()
        {

        } 
        private static void PopulateOLFilesysGroup()
        {

        }
    }

    public class IROperand :AIROperand
    {       
        /// <summary>
        /// Single cursor over the operands, shared by all lookup methods; created lazily on the
        /// first GetNextOperand and discarded when an operand is removed.
        /// </summary>
        private IEnumerator<IIROperand> operandEnum;
        public override bool UniqueOperand
        {
            get
            {
                return uniqueoperand;
            }
        }

        /// <summary>
        /// Reported through UniqueOperand; true unless a constructor passes isunique as false.
        /// </summary>
        private bool uniqueoperand;

        public override bool HasUniqueChildren
        {
            get
            {
                return hasuniquechildren;
            }
        }

        /// <summary>
        /// True only while operands is a HashSet; InitializeCollection clears it whenever it falls
        /// back to a List, and AddOperand relies on that to pick its path.
        /// </summary>
        private bool hasuniquechildren;

        /// <summary>
        /// With unique children the add goes through the HashSet, so a child equal to an existing
        /// one under the ID or Name comparer is rejected and false is returned; with a List every
        /// add succeeds. A node whose operands collection is null returns false without adding.
        /// </summary>
        public override bool AddOperand(IIROperand operand)
        {
            string methodName = "IROperand:AddOperand";
            bool retVal = false;
            try
            {
                if (operands != null)
                {
                    if (hasuniquechildren)
                    {
                        // If operands was replaced through the Operands setter by something other
                        // than a HashSet, the cast yields null and nothing is added.
                        HashSet<IIROperand> hs = operands as HashSet<IIROperand>;
                        if (hs != null)
                            retVal = hs.Add(operand);
                    }
                    else
                    {
                        operands.Add(operand);
                        retVal = true;
                    }
                }
            }
            catch (Exception e)
            {
                e.Source = "Type:" + this.GetType().ToString() + "," + methodName;
                throw e;
            }
            return retVal;
        }
        
        /// <summary>
        /// Returns false for a null operand or a null collection; on a HashSet the match uses the
        /// comparer chosen at construction, on a List the operand's own Equals.
        /// </summary>
        public override bool RemoveOperand(IIROperand operand)
        {
            bool removed = operand != null && operands != null && operands.Remove(operand);
            if (removed)
            {
                // The cached enumerator throws once the collection has changed
                operandEnum = null;
            }
            return removed;
        }

        public override bool RemoveOperandByID(string id)
        {
            // Finds the first child whose ID equals id under a culture-sensitive, case-sensitive
            // comparison and removes it; when no child matches, FirstOrDefault yields null and
            // RemoveOperand returns false.
            return operands != null && RemoveOperand(operands.FirstOrDefault(op => op != null && string.Compare(op.ID, id) == 0));
        }

        public override bool RemoveOperandByName(string name)
        {
            // Same as RemoveOperandByID but matched on Name; only the first matching child is
            // removed, even if a List holds several with that name.
            return operands != null && RemoveOperand(operands.FirstOrDefault(op => op != null && string.Compare(op.Name, name) == 0));
        }

        /// <summary>
        /// Advances the shared cursor until a child with the given ID appears, starting from
        /// wherever the cursor stands, not from the first child. Example: with children A, B, C and
        /// the cursor already past B, asking for B walks C, reaches the end and returns null,
        /// leaving the cursor exhausted until ResetOperand or a removal.
        /// </summary>
        public override IIROperand GetOperand(string id)
        {
            string methodName = "IROperand:GetOperand";
            try
            {
                if (this.Operands != null)
                {
                    do
                    {
                        this.GetNextOperand();
                        if (CurrentOperand != null && string.Compare(CurrentOperand.ID, id) == 0)
                            break;
                    } while (CurrentOperand != null);
                }
            }
            catch (Exception e)
            {
                e.Source = "Type:" + this.GetType().ToString() + "," + methodName;
                throw e;
            }
            return CurrentOperand;
        }

        /// <summary>
        /// Works like GetOperand but matches Name, so repeated calls with the same name return
        /// successive children bearing that name in a List, then null.
        /// </summary>
        public override IIROperand GetNextOperand(string name)
        {
            string methodName = "IROperand:GetNextOperand";
            try
            {
                if (this.Operands != null)
                {
                    do
                    {
                        this.GetNextOperand();
                        if (CurrentOperand != null && string.Compare(CurrentOperand.Name, name) == 0)
                            break;
                    } while (CurrentOperand != null);
                }
            }
            catch (Exception e)
            {
                e.Source = "Type:" + this.GetType().ToString() + "," + methodName;
                throw e;
            }
            return CurrentOperand;
        }

        /// <summary>
        /// Creates the enumerator on first use from the current operands, then steps it once; at
        /// the end, or when there are no operands, CurrentOperand becomes null and null is
        /// returned.
        /// </summary>
        public override IIROperand GetNextOperand()
        {            
            if(operandEnum == null && this.Operands != null)
            {
                operandEnum = operands.GetEnumerator();
            }
            if (operandEnum != null && operandEnum.MoveNext())
            {
                CurrentOperand = operandEnum.Current;
            }
            else
            {
                CurrentOperand = null;
            }
            return CurrentOperand;
        }

        /// <summary>
        /// Rewinds the cursor and clears CurrentOperand; when no cursor exists yet it does nothing,
        /// since the next GetNextOperand starts at the beginning anyway.
        /// </summary>
        public override void ResetOperand()
        {
            if (operandEnum != null)
            {
                operandEnum.Reset();
                CurrentOperand = null;
            }
        }

        /// <summary>
        /// Must run after ID, Name, IsLeafOperand and hasuniquechildren are set, because the
        /// collection type is chosen from them. Example: a non-leaf node with ID 7 gets a HashSet
        /// compared by ID; with an empty ID and Name q, one compared by Name; with both empty, or
        /// for any leaf, a List, and hasuniquechildren is reset to false.
        /// </summary>
        private void InitializeCollection()
        {
            if (hasuniquechildren && !IsLeafOperand)
            {
                if (!string.IsNullOrEmpty(this.ID))
                    operands = new HashSet<IIROperand>(new OperandIDComparer());
                else if (!string.IsNullOrEmpty(this.Name))
                    operands = new HashSet<IIROperand>(new OperandNameComparer());
                else
                {
                    //Default 
                    hasuniquechildren = false;
                    operands = new List<IIROperand>();
                }
            }
            else
            {               
                // we support duplicates
                hasuniquechildren = false;
                operands = new List<IIROperand>();
            }
        }

        /// <summary>
        /// Runs first in every constructor so that the arguments assigned afterwards override these
        /// defaults.
        /// </summary>
        private void DefaultInitialization()
        {
            uniqueoperand = true;
            hasuniquechildren = true;
            Mode = OperatorMode.Prefix;
            IsLeafOperand = false;
        }

        /// <summary>
        /// Without a supplied ID the object's hash code becomes the ID, so InitializeCollection
        /// picks the ID comparer for this node.
        /// </summary>
        public IROperand()
        {
            DefaultInitialization();
            this.ID = this.GetHashCode().ToString();
            InitializeCollection();
        }

        public IROperand(string leaf)
        {
            DefaultInitialization();
            this.Leaf = leaf;
            this.IsLeafOperand = true;
            this.ID = this.GetHashCode().ToString();
            InitializeCollection();
        }

        /// <summary>
        /// Although hasuniquechildren is set true here, the node is a leaf, so InitializeCollection
        /// resets it and the children go into a List.
        /// </summary>
        public IROperand(string leaf, bool isunique)
        {
            DefaultInitialization();
            this.Leaf = leaf;
            this.IsLeafOperand = true;
            this.uniqueoperand = isunique;
            this.hasuniquechildren = true;
            this.ID = this.GetHashCode().ToString();
            InitializeCollection();
        }

        public IROperand(string leaf, string Name, string id)
        {
            DefaultInitialization();
            this.Leaf = leaf;
            this.IsLeafOperand = true;
            this.Name = Name;
            this.ID = id;
            this.Op = null;
            InitializeCollection();
        }

        public IROperand(string leaf, string Name, string id, bool isunique)
        {            
            DefaultInitialization();
            this.Leaf = leaf;
            this.IsLeafOperand = true;
            this.Name = Name;
            this.ID = id;
            this.Op = null;
            this.uniqueoperand = isunique;
            this.hasuniquechildren = true;
            InitializeCollection();
        }

        /// <summary>
        /// Name and id may be null or empty; if both are, the node falls back to a List despite the
        /// unique-children default.
        /// </summary>
        public IROperand(string name, string id)
        {
            DefaultInitialization();
            this.Name = name;
            this.ID = id;
            InitializeCollection();
        }

        public IROperand(string name, string id, IIROperator opParam)
        {
            DefaultInitialization();
            this.Name = name;
            this.ID = id;
            this.Op = opParam;
            InitializeCollection();
        }

        /// <summary>
        /// uniqueChildren set to false yields a List that accepts duplicates; true yields a HashSet
        /// keyed by id, or by name when id is empty.
        /// </summary>
        public IROperand(string name, string id, IIROperator opParam, bool uniqueChildren,bool isunique)
        {
            DefaultInitialization();
            this.Name = name;
            this.ID = id;
            this.Op = opParam;
            this.uniqueoperand = isunique;
            this.hasuniquechildren = uniqueChildren;
            InitializeCollection();
        }

        /// <summary>
        /// The mode, Prefix by default, controls how an operator such as BooleanIROperator lays out
        /// the children; infix places the operator word between them.
        /// </summary>
        public IROperand(string name, IIROperator opParam, OperatorMode opMode)
        {
            DefaultInitialization();
            this.Name = name;
            this.Op = opParam;
            this.Mode = opMode;
            this.ID = this.GetHashCode().ToString();
            InitializeCollection();
        }

        public IROperand(string name, IIROperator opParam, OperatorMode opMode,bool uniqueChildren, bool isunique)
        {
            DefaultInitialization();
            this.Name = name;
            this.Op = opParam;
            this.Mode = opMode;
            this.ID = this.GetHashCode().ToString();
            this.uniqueoperand = isunique;
            this.hasuniquechildren = uniqueChildren;
            InitializeCollection();
        }

        /// <summary>
        /// Multiplicity stays 0 in constructors that do not take it.
        /// </summary>
        public IROperand(string name, IIROperator opParam, uint multiplicity)
        {
            DefaultInitialization();
            this.Name = name;
            this.Op = opParam;
            this.Multiplicity = multiplicity;
            this.ID = this.GetHashCode().ToString();
            InitializeCollection();
        }

        public IROperand(string name, IIROperator opParam, uint multiplicity, bool uniqueChildren, bool isunique)
        {
            DefaultInitialization();
            this.Name = name;
            this.Op = opParam;
            this.Multiplicity = multiplicity;
            this.ID = this.GetHashCode().ToString();
            this.uniqueoperand = isunique;
            this.hasuniquechildren = uniqueChildren;
            InitializeCollection();
        }

        public IROperand(string name, IIROperator opParam, OperatorMode opMode,uint multiplicity)
        {
            DefaultInitialization();
            this.Name = name;
            this.Op = opParam;
            this.Mode = opMode;
            this.Multiplicity = multiplicity;
            this.ID = this.GetHashCode().ToString();
            InitializeCollection();
        }

        public IROperand(string name, IIROperator opParam, OperatorMode opMode, uint multiplicity, bool uniqueChildren,bool isunique)
        {
            DefaultInitialization();
            this.Name = name;
            this.Op = opParam;
            this.Mode = opMode;
            this.Multiplicity = multiplicity;
            this.ID = this.GetHashCode().ToString();
            this.uniqueoperand = isunique;
            this.hasuniquechildren = uniqueChildren;
            InitializeCollection();
        }

    }
}
