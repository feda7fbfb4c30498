/*
 * Lifecycle for registered services: Init is called at registration, and OnAppReady is called
 * after OnMainSceneLoaded at the end of startup.
 */
namespace TORVITRO.Framework.Core.InstanceEntities
{
  public interface ISingleton
  {
    void Init();
    void OnAppReady();
  }
}
