/*
 * Wraps one result of any type, given at construction and readable or replaceable later.
 */
namespace MyTV.Core.Models
{
    public class Selection<TResult>
    {
        private TResult result;

        public TResult Result { get => result; set => result = value; }

        public Selection(TResult result)
        {
            this.result = result;
        }
    }
}
