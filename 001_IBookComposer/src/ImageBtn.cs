/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace IBookComposer
{
    class ImageBtn
    {
        public ImageBtn()
        { 
        
        }
    }
}
