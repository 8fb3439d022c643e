using System.Collections.Generic;

namespace Welvidor.RevitCommonUtils.RFAValidation
{
    /// <summary>
    /// One finding of a check: its weight, what it is about and what is wrong.
    /// </summary>
    public class COperationResultMessage
    {
        public enum MessageType
        {
            Error,
            Warning
        }

        public COperationResultMessage(MessageType type, string subject, string text)
        {
            this.type = type;
            this.subject = subject;
            this.text = text;
        }

        public MessageType type { get; private set; }
        public string subject { get; private set; }
        public string text { get; private set; }
    }

    /// <summary>
    /// The findings of a check, in the order they were made.
    /// </summary>
    public class COperationResult
    {
        private List<COperationResultMessage> m_messages = new List<COperationResultMessage>();

        public List<COperationResultMessage> messages
        {
            get { return m_messages; }
        }

        public void addMessage(COperationResultMessage.MessageType type, string subject, string text)
        {
            m_messages.Add(new COperationResultMessage(type, subject, text));
        }
    }
}
