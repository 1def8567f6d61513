/*
 * Generic event payloads that carry one or two typed values, set once in the constructor and only
 * readable by handlers afterwards.
 */
namespace Events {

    public class EventArgs<T> : System.EventArgs {

        public EventArgs(T value) {
            Value = value;
        }

        public T Value { get; private set; }
    }

    public class EventArgs<T, U> : System.EventArgs {

        public EventArgs(T value1, U value2) {
            Value1 = value1;
            Value2 = value2;
        }

        public T Value1 { get; private set; }

        public U Value2 { get; private set; }
    }
}
