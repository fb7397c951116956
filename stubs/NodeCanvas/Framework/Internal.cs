// Stand-in for NodeCanvas (NodeCanvas.Framework.Internal): the game imports the namespace but uses
// nothing from it; this one real NodeCanvas name (an action standing for a task type that could not be
// loaded) keeps the namespace in existence. Plain, headless.
namespace NodeCanvas.Framework.Internal
{
    public class MissingAction : ActionTask { }
}
