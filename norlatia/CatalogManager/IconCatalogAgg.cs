/*
 * Keeps one icon catalog per path passed to Add, and passes reloads and icon lookups on to all of
 * them in the order they were added.
 */
using System.Collections.Generic;

namespace norlatia.CatalogManager
{
    public class IconCatalogAgg
    {
        private List<IconCatalog> m_Catalogs = new List<IconCatalog>();
        public void Add(string path)
        {
            m_Catalogs.Add(new IconCatalog(path));
        }

        public void ReloadImageList()
        {
            foreach(IconCatalog x in m_Catalogs)
            {
                x.ReloadImageList();
            }
        }

        public System.Drawing.Icon LoadIcon(string key)
        {
            foreach (IconCatalog x in m_Catalogs)
            {
                // The first catalog that has the key wins, so paths added earlier shadow later
                // ones. With no catalogs or no match, the shared default icon is returned.
                if (x.ContainsIconForKey(key))
                    return x.LoadIcon(key);
            }
            return IconCatalog.DefaultIcon;
        }
    }
}
