/*
 * Keeps a map from registered components to help ids, opens help when a registered component asks
 * for it, and supplies rich tooltips. Add hooks the component's HelpRequested event, directly for
 * WinForms controls or by reflection for other objects. It then stores the prefixed id and hands
 * the component to the lazily created ControlToolTip. When that tooltip raises NeedToolTip, the
 * mapped id is the key for loading content from ContextHelpFileName. The loaded content replaces,
 * wraps or falls back to the tooltip's own content.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.Internal.Windows;
using Autodesk.Private.Windows;
using Autodesk.Windows;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;
using HelpEventArgs = System.Windows.Forms.HelpEventArgs;
using HelpEventHandler = System.Windows.Forms.HelpEventHandler;
using IWin32Window = System.Windows.Forms.IWin32Window;

#nullable disable
namespace Autodesk.AutoCAD.Internal.Forms
{
  public partial class HelpProvider
  {
    public static string HIDOK = "HIDOK";
    public static string HIDCANCEL = "HIDCANCEL";
    public static string HIDHELP = "HIDHELP";
    /// <summary>
    /// Keys are registered components, or owner items at tooltip time. Values are help ids, already
    /// prefixed, that also serve as tooltip content keys.
    /// </summary>
    private Dictionary<object, string> mControlHelpMap = new Dictionary<object, string>();
    private string topic = "";
    private string prefix;
    private string helpFileName = "";
    /// <summary>
    /// Relative URI, parsed with UriKind.RelativeOrAbsolute, from which the rich tooltip content is
    /// loaded.
    /// </summary>
    private string contextHelpFileName = "/AcDialogToolTips;Component/DialogToolTips.xaml";
    private ControlToolTip mToolTip;
    /// <summary>
    /// One ContentSource is reused for every tooltip request, and its Content is cleared before
    /// each load.
    /// </summary>
    private ContentSource mWthContent;
    // The rich tooltip's WPF elements are kept in fields of type object: a runtime without WPF
    // loads the types of a class's fields with the class, and help must open there too.
    private object mWthSeparatorElement, mWthTextBlockElement, mWthStackPanelElement;
    private Rectangle mWthSeparator { get => (Rectangle) this.mWthSeparatorElement; set => this.mWthSeparatorElement = value; }
    private TextBlock mWthTextBlock { get => (TextBlock) this.mWthTextBlockElement; set => this.mWthTextBlockElement = value; }
    private StackPanel mWthStackPanel { get => (StackPanel) this.mWthStackPanelElement; set => this.mWthStackPanelElement = value; }

    public HelpProvider()
    {
    }

    public void Add(object comp, string id)
    {
      // WinForms controls expose HelpRequested directly. The owning form's Help button is turned
      // off so the control's own F1 handling is used.
      if (comp is Control control)
      {
        control.HelpRequested += new HelpEventHandler(this.ctrl_HelpRequested);
        if (control.Parent is Form parent)
          parent.HelpButton = false;
      }
      else
      {
        // For any other object the event is found by name. Objects without it are still mapped and
        // get a tooltip, but never raise help.
        EventInfo eventInfo = comp.GetType().GetEvent("HelpRequested");
        if (eventInfo != (EventInfo) null)
          eventInfo.AddEventHandler(comp, (Delegate) new HelpEventHandler(this.ctrl_HelpRequested));
      }
      // The HelpPrefix setter only accepts 4-character values, so prefix is either null or 4 long.
      // With prefix "ABCD" and id "OK", the stored id is "ABCD_OK".
      string prefix = this.prefix;
      if (prefix != null)
      {
        if (prefix.Length == 4)
          id = (prefix + "_") + id;
        else
          Debug.Assert(false, "helpPrefix must be exactly 4 characters.");
      }
      // Dictionary.Add throws on a duplicate or null comp, and the event handler has already been
      // attached by then.
      this.mControlHelpMap.Add(comp, id);
      this.SetToolTip(comp);
    }

    public void SetToolTip(object comp, object content, bool includeChildItems)
    {
      ToolTip.SetToolTip(comp, content);
      if (includeChildItems)
        ToolTip.SetToolTipForChildItems(comp);
      GC.KeepAlive(this);
    }

    public void SetToolTip(object comp, object content)
    {
      this.SetToolTip(comp, content, false);
    }

    /// <summary>
    /// Sets no explicit content and always covers child items too, so that the NeedToolTip lookup
    /// can run for them.
    /// </summary>
    public void SetToolTip(object comp)
    {
      ToolTip.SetToolTip(comp);
      ToolTip.SetToolTipForChildItems(comp);
      GC.KeepAlive(this);
    }

    public void Remove(object comp)
    {
      // Only the map entry goes: the event stays hooked, but ctrl_HelpRequested then returns early
      // and tooltips fall back to plain text.
      this.mControlHelpMap.Remove(comp);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The sender only has to be registered. What opens is the single HelpTopic, not the id mapped
    /// to the sender.
    /// </summary>
    public void ctrl_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      if (!this.mControlHelpMap.ContainsKey(sender))
        return;
      this.InvokeHelp();
    }

    public void InvokeHelp(string topicToDisplay)
    {
      Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(this.helpFileName, topicToDisplay);
      GC.KeepAlive(this);
    }

    public void InvokeHelp()
    {
      Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(this.helpFileName, this.topic);
      GC.KeepAlive(this);
    }

    public string HelpTopic
    {
      get => this.topic;
      set => this.topic = value;
    }

    /// <summary>
    /// Any value whose length is not 4 is rejected, which keeps Add's prefixing rule true.
    /// </summary>
    public string HelpPrefix
    {
      set
      {
        if (value.Length != 4)
          throw new ArgumentOutOfRangeException();
        this.prefix = value;
      }
      get => this.prefix;
    }

    public string HelpFileName
    {
      get => this.helpFileName;
      set => this.helpFileName = value;
    }

    public string ContextHelpFileName
    {
      get => this.contextHelpFileName;
      set => this.contextHelpFileName = value;
    }

    public ControlToolTip ToolTip
    {
      get
      {
        // Created on first access, so NeedToolTip is subscribed exactly once per provider.
        if (this.mToolTip == null)
        {
          this.mToolTip = new ControlToolTip();
          this.mToolTip.NeedToolTip += new EventHandler<NeedToolTipEventArgs>(this.ToolTip_NeedToolTip);
        }
        GC.KeepAlive(this);
        return this.mToolTip;
      }
    }

    private void ToolTip_NeedToolTip(object sender, NeedToolTipEventArgs e)
    {
      string s = null;
      // Unless the ToolTips system variable reads "1", the event arguments are left untouched.
      if (!(Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("ToolTips") is object systemVariable) || systemVariable.ToString() != "1")
      {
        GC.KeepAlive(this);
      }
      else
      {
        if (this.mWthContent == null)
        {
          this.mWthContent = new ContentSource()
          {
            Margin = new Thickness(5.0)
          };
        }
        else
          this.mWthContent.Content = null;
        s = null;
        // An owning item, when present, is used as the lookup key instead of the owner control.
        object owner = e.OwnerItem == null ? (object) e.Owner : (object) e.OwnerItem;
        // An unregistered owner leaves Content null, which leads to the plain-text fallback below.
        if (!this.mControlHelpMap.TryGetValue(owner, out s))
        {
          GC.KeepAlive(this);
        }
        else
        {
          // A failed load is only logged, and Content is cleared so the same fallback applies.
          try
          {
            this.mWthContent.UriSource = new Uri(this.contextHelpFileName, UriKind.RelativeOrAbsolute);
            this.mWthContent.SourceKey = s;
            this.mWthContent.LoadContent(true);
          }
          catch (Exception ex)
          {
            string stackTrace = ex.StackTrace;
            string str = "\n";
            Debug.WriteLine(ex.Message + str + stackTrace);
            this.mWthContent.Content = null;
          }
        }
        // Fallback: string content only has its '&' markers stripped.
        if (this.mWthContent.Content == null)
        {
          if (e.Content is string content)
            e.Content = (object) this.FilterPrefix(content);
          GC.KeepAlive(this);
        }
        else
        {
          // A loaded RibbonToolTip takes the caller's string as its title and then becomes the
          // whole tooltip.
          if (this.mWthContent.Content is RibbonToolTip content1)
          {
            if (e.Content is string content2)
              content1.Title = this.FilterPrefix(content2);
            object content3 = content1.Content;
            content1.Content = null;
            content1.Content = content3;
            e.Content = (object) content1;
            GC.KeepAlive(this);
          }
          else if (this.mWthContent.Content == null)
          {
            GC.KeepAlive(this);
          }
          else
          {
            // Otherwise the loaded content is shown inside a panel built once. Its first child is
            // either the caller's own element or the shared text block holding the caller's text.
            if (this.mWthStackPanel == null)
              this.InitWthStackPanel();
            if (e.Content is UIElement uiElement)
            {
              this.mWthStackPanel.Children[0] = uiElement;
              this.mWthTextBlock.Visibility = Visibility.Collapsed;
              this.mWthSeparator.Visibility = Visibility.Collapsed;
            }
            else
            {
              // Null or empty caller text leaves the text block in place but collapsed.
              if (e.Content != null && !(e.Content.ToString() == ""))
              {
                this.mWthTextBlock.Text = this.FilterPrefix(e.Content.ToString());
                this.mWthStackPanel.Children[0] = (UIElement) this.mWthTextBlock;
                this.mWthTextBlock.Visibility = Visibility.Visible;
                this.mWthSeparator.Visibility = Visibility.Collapsed;
              }
              else
              {
                this.mWthStackPanel.Children[0] = (UIElement) this.mWthTextBlock;
                this.mWthTextBlock.Visibility = Visibility.Collapsed;
                this.mWthSeparator.Visibility = Visibility.Collapsed;
              }
            }
            e.Content = (object) this.mWthStackPanel;
            GC.KeepAlive(this);
          }
        }
      }
    }

    /// <summary>
    /// Removes each '&amp;' and keeps the character that follows it. "&amp;Open" gives "Open",
    /// "A&amp;&amp;B" gives "A&amp;B", and a trailing '&amp;' is dropped.
    /// </summary>
    private string FilterPrefix(string text)
    {
      if (text == null)
      {
        GC.KeepAlive(this);
        return (string) null;
      }
      if (!text.Contains("&"))
      {
        GC.KeepAlive(this);
        return text;
      }
      StringBuilder stringBuilder = new StringBuilder();
      for (int index = 0; index < text.Length; ++index)
      {
        if (text[index] == '&')
          ++index;
        if (index >= text.Length)
          break;
        stringBuilder.Append(text[index]);
      }
      string str = stringBuilder.ToString();
      GC.KeepAlive(this);
      return str;
    }

    /// <summary>
    /// The ref argument is handed to TryGetValue as out, so on a miss it is overwritten with null.
    /// </summary>
    private bool TryGetContextHelpId(object obj, ref string contextId)
    {
      if (this.mControlHelpMap.TryGetValue(obj, out contextId))
        return true;
      GC.KeepAlive(this);
      return false;
    }
  }
}
