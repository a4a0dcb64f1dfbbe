namespace Autodesk.AutoCAD.Windows
{
using Runtime;
using System;
using System.Collections;
using System.Collections.Generic;

// This class implements a "Menu".
//
// This class ensures that it has a collection of IMenuItem items.
public abstract class Menu
{
    protected Menu() : base()
    {
        // Starts empty; every MenuItems get wraps this same list.
        m_menuItems = new List<IMenuItem>();
    }

    public virtual MenuItemCollection MenuItems
    {
        get
        {
            return new MenuItemCollection(this);
        }
    }

    /// <summary>
    /// Base menus return 0 for every id; subclasses that need distinct ids override this.
    /// </summary>
    internal virtual UInt32 IssueMenuId()
    {
        return 0;
    }

    internal IList<IMenuItem> m_menuItems;
};
}
