/*
 * Keeps one static InvokePublishBlockTemplateDialog delegate that the setter overwrites and the
 * getter returns, null until first set.
 */
using Acmgd;

public class AcPublishServices
{
    public static void SetInvokePublishBlockTemplateDialogProc(InvokePublishBlockTemplateDialog pProc) 
    {
        mpInvokePublishBlockTemplateDialogProc = pProc;
    }

    public static InvokePublishBlockTemplateDialog GetInvokePublishBlockTemplateDialogProc() 
    {
        return mpInvokePublishBlockTemplateDialogProc;
    }

    private static InvokePublishBlockTemplateDialog mpInvokePublishBlockTemplateDialogProc = null;
}
