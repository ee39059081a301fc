
/*
 * Wraps positional event arguments; GetData<T> returns the item at index when present and of type
 * T, otherwise default(T), as with the parameterless constructor.
 */
namespace WelteVik.Core.Event
{
    public class EventParameters
    {
        private object[] parameters;

        public EventParameters()
        {

        }

        public EventParameters(params object[] args)
        {
            parameters = args;
        }

        public T GetData<T>(int index = 0)
        {
            if (parameters != null && parameters.Length > index && parameters[index] is T)
            {
                return (T)parameters[index];
            }

            return default(T);
        }
    }
}
