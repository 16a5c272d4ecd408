using System;

namespace Common.Types
{
    /// <summary>
    /// A recently opened project. Two items are equal when name and path are.
    /// </summary>
    [Serializable()]
    public class RecentProjectItem
    {
        public RecentProjectItem() { }

        public RecentProjectItem(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; set; }

        public string Path { get; set; }

        public override bool Equals(object obj)
        {
            RecentProjectItem other = obj as RecentProjectItem;
            return other != null && other.Name == Name && other.Path == Path;
        }

        public override int GetHashCode()
        {
            return (Name + "|" + Path).GetHashCode();
        }
    }
}
