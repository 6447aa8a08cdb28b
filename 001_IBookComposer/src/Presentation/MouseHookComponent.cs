using System.ComponentModel;

namespace IBookComposer.Presentation
{
    /// <summary>
    /// Komponent formulára IBookComposerForm; pridá sa do kontajnera formulára, ktorý ho pri
    /// zatvorení uvoľní.
    /// </summary>
    internal class MouseHookComponent : Component
    {
        internal MouseHookComponent(IContainer container)
        {
            container.Add(this);
        }
    }
}
