/*
 * Draws nothing: DoDraw leaves the clip empty and sets neither StackClip nor renderer.
 */
using SwiftVisLib;


using NosePrintsViz.Smells;
using NosePrintsScanner;

namespace NosePrintsViz.Stacks
{
    class TransparentStack
        : AbstractStack
    {
        public override void DoDraw(MovieClip clip, AbstractSmell render)
        {
        }
    }
}
