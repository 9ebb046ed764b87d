/*
 * Holds a numeric ID and a name as two public fields.
 */
namespace Bravanix
{
    public class CLocalCharInfo
    {
        public int ID;
        public string Name;
    }
}
