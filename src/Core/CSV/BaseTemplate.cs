/*
 * An empty base class for table row types.
 */
namespace Core.CSV
{
    public class BaseTemplate
    {
        public BaseTemplate()
        {
        }
    }
}
