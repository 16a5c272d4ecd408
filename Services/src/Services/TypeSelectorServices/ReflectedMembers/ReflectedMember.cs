/*
 * Holds a reflected member's display text, names, namespace, summary, kind and visibility, and
 * maps the kind and visibility together to an image index. A static table, built once per type,
 * backs TypeIndex. Every instance reads that table and never changes it. Text, Summary, member
 * kind and the dirty flag can change after construction. Name, FullName, Namespace and Visibility
 * are fixed by the constructor.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

#endregion

namespace Services.TypeSelectorServices.ReflectedMembers {
    [Serializable]
    public class ReflectedMember : IReflectedMember {
        /// <summary>
        /// Keyed by the product of the member-type and visibility enum values, giving an image
        /// index. It is shared by all instances.
        /// </summary>
        private static IDictionary<int, int> imageIndex;

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so every key here must stay distinct or type
        /// initialization fails.
        /// </summary>
        static ReflectedMember() {
            imageIndex = new Dictionary<int, int>();
            imageIndex.Add(2, 0);
            imageIndex.Add(108, 1);
            imageIndex.Add(4, 1);
            imageIndex.Add(12, 1);
            imageIndex.Add(36, 1);
            imageIndex.Add(324, 1);
            imageIndex.Add(216, 2);
            imageIndex.Add(8, 2);
            imageIndex.Add(24, 2);
            imageIndex.Add(72, 2);
            imageIndex.Add(648, 2);
            imageIndex.Add(432, 3);
            imageIndex.Add(16, 3);
            imageIndex.Add(48, 3);
            imageIndex.Add(144, 3);
            imageIndex.Add(1296, 3);
            imageIndex.Add(864, 4);
            imageIndex.Add(32, 4);
            imageIndex.Add(96, 4);
            imageIndex.Add(288, 4);
            imageIndex.Add(2592, 4);
            imageIndex.Add(64, 5);
            imageIndex.Add(192, 5);
            imageIndex.Add(576, 5);
            imageIndex.Add(1728, 5);
            imageIndex.Add(5184, 5);
            imageIndex.Add(3456, 5);
            imageIndex.Add(128, 6);
            imageIndex.Add(384, 6);
            imageIndex.Add(1152, 6);
            imageIndex.Add(10368, 6);
            imageIndex.Add(256, 7);
            imageIndex.Add(13824, 8);
            imageIndex.Add(512, 8);
            imageIndex.Add(1536, 8);
            imageIndex.Add(4608, 8);
            imageIndex.Add(41472, 11);
            imageIndex.Add(27648, 9);
            imageIndex.Add(1024, 9);
            imageIndex.Add(3072, 10);
            imageIndex.Add(9216, 9);
            imageIndex.Add(82944, 9);
            imageIndex.Add(2048, 12);
            imageIndex.Add(4096, 13);
            imageIndex.Add(8192, 14);
        }

        private String name;
        private String text;
        private string fullname;
        private string ns;
        private String summary;
        private ReflectedMemberType memberType;
        private Visibility visibility;

        /// <summary>
        /// Defaults the kind to ReflectedMemberType.Member and the visibility to Visibility.None by
        /// chaining to the full constructor.
        /// </summary>
        public ReflectedMember(String text, String name, String fullname, String ns) :
            this(text, name, fullname, ns, ReflectedMemberType.Member, Visibility.None) {
        }

        /// <summary>
        /// Only changed through IsDirty. Nothing in this class sets it by itself.
        /// </summary>
        private bool isDirty = false;

        /// <summary>
        /// Summary starts as an empty string rather than null, so readers can use it without a null
        /// check.
        /// </summary>
        public ReflectedMember(String text, String name, string fullname, string ns, ReflectedMemberType type, Visibility vis) {
            this.name = name;
            this.text = text;
            this.fullname = fullname;
            this.ns = ns;
            this.summary = "";
            this.memberType = type;
            visibility = vis;
        }


        #region IReflectedMember Members
        public string Name {
            get { return name; }
        }

        public string Text {
            get { return text; }
			set { text = value; }
        }
        

        public string FullName {
            get { return fullname; }
        }

        public string Namespace {
            get { return ns; }
        }

        public override string ToString() {
            return text;
        }

        public String Summary {
            get { return summary; }
            set { summary = value; }
        }

        /// <summary>
        /// Changing this changes the result of TypeIndex, because that value is computed on every
        /// read.
        /// </summary>
        public ReflectedMemberType ReflectedMemberType {
            get { return memberType; }
			set { memberType = value; }
        }

        public Visibility Visibility {
            get { return visibility; }
        }


        public int TypeIndex {
            get {
                // Because the key is a product, any two kind and visibility pairs with equal
                // products resolve to the same image.
                int index = (int)this.ReflectedMemberType * (int)this.Visibility;
                int val = 0;
                // An unmatched product leaves val at the default 0, so it shares the image of key
                // 2. For example, a product of 13824 yields 8, while a product missing from the
                // table yields 0.
                imageIndex.TryGetValue(index, out val);
                return val;
            }
        }


        /// <summary>
        /// Set by callers to track unsaved changes. Setting Text or Summary does not raise it.
        /// </summary>
        public bool IsDirty {
            get { return isDirty; }
            set { isDirty = value; }
        }
        #endregion
    }
}
