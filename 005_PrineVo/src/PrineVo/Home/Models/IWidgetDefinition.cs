/*
 * Widget factory: each supplies a definition object and its metadata.
 */
namespace PrineVo.Home.Models
{
    public interface IWidgetDefinition
    {
        WidgetDefinition CreateDefinition();

        WidgetMetadata CreateMetadata();
    }
}
