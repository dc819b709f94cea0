/*
 * Sends the first argument as text to every recipient named in the remaining arguments and prints
 * each destination's delivery status after refreshing them. It then fetches the messages received
 * for the text's first word, prints each one and clears exactly those by id. The exit code is 2
 * for too few arguments, 1 for any exception and 0 for success.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SYRIVO.Sdk.Messaging.InboundCapability;

namespace SYRIVO.Sdk.Example
{
    /// <summary>
    /// Sends a message, reads its delivery statuses, then reads and clears the messages received
    /// for its first word: Example.exe TEXT RECIPIENT...
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: Example.exe TEXT RECIPIENT...");
                return 2;
            }
            try
            {
                MessagingInboundManager manager = new MessagingInboundManager();
                OutboundMessage message = manager.SendMessage(new Collection<string>(args.Skip(1).ToList()), args[0]);
                Console.WriteLine("Sent message " + message.MessageId);

                message.UpdateStatus();
                foreach (MessageDeliveryStatus status in message.MessageDeliveryStatuses)
                {
                    Console.WriteLine("  " + status.DestinationUri + ": " + status.MessageStatus);
                }

                // Splitting with a null separator breaks the text on any whitespace, and
                // RemoveEmptyEntries drops the gaps, so "  VOTE yes" gives "VOTE". A text of only
                // whitespace yields no word, so the keyword falls back to the empty string.
                string keyword = args[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";
                Collection<string> receivedIds = new Collection<string>();
                foreach (Message received in manager.GetReceivedMessages(keyword))
                {
                    Console.WriteLine("Received " + received.MessageId + " [" + received.Keyword + "] from " + received.SenderUri
                        + " to " + received.DestinationUri + " at " + received.ReceiveTime.ToUniversalTime().ToString("u") + ": " + received.MessageText);
                    receivedIds.Add(received.MessageId);
                }

                int cleared = receivedIds.Count == 0 ? 0 : manager.ClearReceivedMessages(receivedIds);
                Console.WriteLine("Cleared " + cleared + " received messages");
                return 0;
            }
            catch (Exception e)
            {
                // Newlines in the message are replaced so that each error stays on one line of
                // standard error.
                Console.Error.WriteLine(e.Message.Replace(Environment.NewLine, " "));
                return 1;
            }
        }
    }
}
