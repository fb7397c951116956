// ReadOnlyAttribute.cs imports this namespace; nothing in it is used, so it holds no type.
namespace MeltaRa.CustomAttributes
{
}
