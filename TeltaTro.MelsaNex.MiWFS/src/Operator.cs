/*
 * A named operator whose name is fixed at construction and readable afterwards.
 */
namespace TeltaTro.MelsaNex.MiWFS
{
    public class Operator
    {
        #region Ctor
        public Operator(string name)
        {
            Name = name;
        }
        #endregion
        #region API
        public string Name { get; private set; }
        #endregion
    }
}
