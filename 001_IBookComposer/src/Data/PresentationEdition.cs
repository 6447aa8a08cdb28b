// SetCornerParamsForm and SetRectangleParamsForm import this namespace but use no type from it;
// the declaration only makes their using lines resolve.
namespace IBookComposer.Data.PresentationEdition
{
}
