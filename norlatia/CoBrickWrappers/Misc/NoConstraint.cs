/*
 * Accepts any entered text without parsing it, reporting OK with no parsed value.
 */
namespace norlatia.CoBrickWrappers.Misc
{
    public class NoConstraint : Constraint
    {
        public NoConstraint()
            : base()
        {

        }

        public override Result IsAcceptable(string val, out decimal? decParsedValue)
        {
            decParsedValue = null;
            return Result.OK;
        }
    }
}
