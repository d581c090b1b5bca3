using System;

namespace AlroVex.Common
{
    /// <summary>
    /// Event args
    /// </summary>
    public class WebEventArgs : EventArgs
    {
        /// <summary>
        /// Message type
        /// </summary>
        private EventType type;
        /// <summary>
        /// URL
        /// </summary>
        private String url;
        /// <summary>
        /// Message
        /// </summary>
        private String message;

        /// <summary>
        /// Event type
        /// </summary>
        public enum EventType { Information, ErrorMessage};

        /// <summary>
        /// Creates an instance of the event
        /// </summary>
        /// <param name="type">Event type</param>
        /// <param name="message">Message</param>
        public WebEventArgs(EventType type, String message)
        {
            // Url stays null with this overload, so handlers reading it get null for events made
            // here.
            Message = message;
            Type = type;
        }

        /// <summary>
        /// Creates an instance of the event
        /// </summary>
        /// <param name="type">Event type</param>
        /// <param name="url">URL</param>
        /// <param name="message">Message</param>
        public WebEventArgs(EventType type, String url, String message)
        {
            // Same as the two-argument form, plus the URL the event refers to.
            Url = url;
            Message = message;
            Type = type;
        }

        /// <summary>
        /// Type
        /// </summary>
        public EventType Type
        {
            // All properties are settable. All handlers of one raised event share the same
            // instance, so a change made by one handler is seen by the later ones.
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// URL
        /// </summary>
        public String Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// Message
        /// </summary>
        public String Message
        {
            get { return message; }
            set { message = value; }
        }
    }
}
