/*
 * Designer for a server provider, with no dialog and an empty verb setup. Its one verb rewrites
 * the owner file with RewriteOptions.Add. Besides the base change-service setup, it subscribes to
 * component-added events through DesignerHelper.
 */
namespace SyleTec.Design
{
  using System.ComponentModel.Design;
  using System;
  using SyleTec.Runtime.Classes;
  
  public class ServerProviderDesigner : MasterDataProviderDesigner
  {
    public ServerProviderDesigner():base()
    {
      // InitializeVerbs is empty in this class, so the verb is registered in the constructor
      // instead.
      VerbCollection.Add(new DesignerVerb("Regenerate WebMethod",new EventHandler(OnGenerateWebMethod)));
    }

    protected override void DisplayDesigner()
    {
    }

    protected override void InitializeVerbs()
    {
    }

    protected override void InitializeChangeService(IComponentChangeService aChangeService)
    {
      base.InitializeChangeService(aChangeService);

      DesignerHelper.InitializeDesignerAddEvent(aChangeService);
    }

    private void GenerateWebMethod()
    {
      DesignerHelper.RewriteOwnerFile(new RewriteInfo(Component, RewriteOptions.Add));
    }

    private void OnGenerateWebMethod(object aSender, EventArgs e)
    {
      GenerateWebMethod();
    }
  } 
}
