namespace SYRIVO.Sdk.Messaging.InboundCapability
{
    /// <summary>
    /// The state in the lifecycle of an outbound message
    /// </summary>
    public enum MessageStatus
    {
        /// <summary>
        /// The message has been submitted but not yet sent to the recipient
        /// </summary>
        Initial,

        /// <summary>
        /// The message has been sent to the recipient
        /// </summary>
        Sent,

        /// <summary>
        /// The message has been delivered to the recipient
        /// </summary>
        Delivered,

        /// <summary>
        /// The message has failed to send to the recipient
        /// </summary>
        Failed,

        /// <summary>
        /// The message has has been blocked while sending to the recipient
        /// </summary>
        Blocked,

        /// <summary>
        /// We are retrying to send the message to the recipient
        /// </summary>
        Retrying
    };
}
