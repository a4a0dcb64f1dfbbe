/*
 * Declares handler signatures for the document window activated, docked, floated and to-be-docked
 * events, each taking the sender and its own event-argument type.
 */
namespace Autodesk.AutoCAD.ApplicationServices
{
  public delegate void DocumentWindowActivatedEventHandler( object sender, DocumentWindowActivatedEventArgs e );
  public delegate void DocumentWindowDockedEventHandler( object sender, DocumentWindowDockedEventArgs e );
  public delegate void DocumentWindowFloatedEventHandler( object sender, DocumentWindowFloatedEventArgs e );
  public delegate void DocumentWindowToBeDockedEventHandler( object sender, DocumentWindowToBeDockedEventArgs e );
}
