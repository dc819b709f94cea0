/*
 * These tests run the manager's send, status, receive and clear calls, the service proxy's
 * asynchronous Completed events, and the mapping of faults to exceptions. xUnit builds a new
 * instance for each test, so every test starts its own stub and disposes it, and no sent or
 * received messages carry over. Because each stub binds the same configured prefix, these tests
 * rely on xUnit running tests within one class one after another. The stub delivers every sent
 * message back into its own inbox, so a test creates received messages simply by sending.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using SYRIVO.Sdk.Core;
using SYRIVO.Sdk.Messaging.InboundCapability;
using SYRIVO.Sdk.Stubs;
using Xunit;

namespace SYRIVO.Sdk.Tests
{
    /// <summary>
    /// Each test runs against its own stand-in of the messaging service, at the address in App.config
    /// </summary>
    public class MessagingJobTests : IDisposable
    {
        /// <summary>
        /// This needs the MessagingInbound appSettings entry, because resolveServiceEndpoint
        /// returns null when the entry is missing.
        /// </summary>
        private readonly MessagingServiceStub stub = new MessagingServiceStub(Configuration.resolveServiceEndpoint("MessagingInbound"));
        private readonly MessagingInboundManager manager = new MessagingInboundManager();

        public void Dispose()
        {
            stub.Dispose();
        }

        [Fact]
        public void SendMessageReturnsTheMessageWithItsNewId()
        {
            Collection<string> recipients = new Collection<string> { "tel:+441", "tel:+442" };
            // The three overloads are used in turn: a recipient collection, a single recipient,
            // and a message object built beforehand.
            OutboundMessage toMany = manager.SendMessage(recipients, "HELLO world");
            OutboundMessage toOne = manager.SendMessage("tel:+443", "HELLO again");
            OutboundMessage given = new OutboundMessage("tel:+444", "HELLO there");

            // The overload that takes a prebuilt message hands back that same instance, with its
            // id filled in.
            Assert.Same(given, manager.SendMessage(given));
            // The caller's collection is kept as given rather than copied.
            Assert.Same(recipients, toMany.RecipientUris);
            Assert.Equal(new[] { "tel:+443" }, toOne.RecipientUris);
            Assert.Equal("HELLO again", toOne.MessageText);
            // Null or empty ids are filtered out first, so a count of 3 holds only when all three
            // sends got an id and no two ids are equal.
            Assert.Equal(3, new[] { toMany.MessageId, toOne.MessageId, given.MessageId }.Where(id => !string.IsNullOrEmpty(id)).Distinct().Count());
        }

        [Fact]
        public void SendMessageWithEventingKeepsTheUrl()
        {
            OutboundMessage toMany = manager.SendMessageWithEventing(new Collection<string> { "tel:+441" }, "HELLO", "http://localhost/events");
            OutboundMessage toOne = manager.SendMessageWithEventing("tel:+442", "HELLO", "http://localhost/events");

            Assert.Equal("http://localhost/events", toMany.Url);
            Assert.Equal("http://localhost/events", toOne.Url);
            // Each message has one recipient, so 1 + 1 = 2. This also shows the returned ids are
            // known to the service, since the stub faults on an unknown id.
            Assert.Equal(2, manager.GetMessageDeliveryStatuses(toMany.MessageId).Count + manager.GetMessageDeliveryStatuses(toOne.MessageId).Count);
        }

        [Fact]
        public void DeliveryStatusesHoldOneEntryPerDestination()
        {
            OutboundMessage message = manager.SendMessage(new Collection<string> { "tel:+441", "tel:+442" }, "HELLO");

            message.UpdateStatus();

            // The statuses follow the order of the recipients, one entry for each destination.
            Assert.Equal(new[] { "tel:+441", "tel:+442" }, message.MessageDeliveryStatuses.Select(status => status.DestinationUri));
            Assert.All(message.MessageDeliveryStatuses, status => Assert.Equal(MessageStatus.Delivered, status.MessageStatus));
            Assert.Equal(2, manager.GetMessageDeliveryStatuses(message.MessageId).Count);
        }

        [Fact]
        public void ReceivedMessagesAreReadAllOrByKeyword()
        {
            manager.SendMessage(new Collection<string> { "tel:+441", "tel:+442" }, "VOTE yes");
            manager.SendMessage("tel:+443", "QUIZ answer");

            // The lower-case keyword still finds messages sent as "VOTE", because the stub
            // compares keywords without regard to case.
            Collection<Message> votes = manager.GetReceivedMessages("vote");

            // Two recipients of the vote plus one of the quiz give 3 inbox entries when no keyword
            // is given.
            Assert.Equal(3, manager.GetReceivedMessages().Count);
            Assert.Equal(new[] { "tel:+441", "tel:+442" }, votes.Select(message => message.DestinationUri));
            Message vote = votes[0];
            Assert.Equal("VOTE", vote.Keyword);
            Assert.Equal("VOTE yes", vote.MessageText);
            Assert.Equal(stub.Prefix, vote.SenderUri);
            Assert.False(string.IsNullOrEmpty(vote.MessageId));
            // The received time is compared in UTC and must fall within the last minute.
            Assert.InRange(DateTime.UtcNow - vote.ReceiveTime.ToUniversalTime(), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void ClearReceivedMessagesReturnsTheCountCleared()
        {
            manager.SendMessage(new Collection<string> { "tel:+441", "tel:+442", "tel:+443" }, "HELLO");
            Collection<string> ids = new Collection<string>(manager.GetReceivedMessages().Select(message => message.MessageId).ToList());

            // Clearing a single id removes exactly one message.
            Assert.Equal(1, manager.ClearReceivedMessages(ids[0]));
            // The full list still holds the id cleared above, yet only 2 are reported, so the
            // result counts the messages actually removed rather than the ids passed in.
            Assert.Equal(2, manager.ClearReceivedMessages(ids));
            Assert.Empty(manager.GetReceivedMessages());
        }

        [Fact]
        public async Task AsynchronousCallsRaiseTheirCompletedEvents()
        {
            // The proxy is used directly, and each Completed handler completes its own
            // TaskCompletionSource. Each call is awaited before the next one starts.
            MessagingInboundService service = new MessagingInboundService();
            TaskCompletionSource<string> sent = new TaskCompletionSource<string>();
            TaskCompletionSource<string> sentWithEventing = new TaskCompletionSource<string>();
            TaskCompletionSource<Collection<MessageDeliveryStatus>> statuses = new TaskCompletionSource<Collection<MessageDeliveryStatus>>();
            TaskCompletionSource<Collection<Message>> received = new TaskCompletionSource<Collection<Message>>();
            TaskCompletionSource<int> cleared = new TaskCompletionSource<int>();
            service.sendMessageCompleted += (sender, e) => sent.SetResult(e.Result);
            service.sendMessageWithEventingCompleted += (sender, e) => sentWithEventing.SetResult(e.Result);
            service.getMessageDeliveryStatusesCompleted += (sender, e) => statuses.SetResult(e.Result);
            service.getReceivedMessagesCompleted += (sender, e) => received.SetResult(e.Result);
            service.clearReceivedMessagesCompleted += (sender, e) => cleared.SetResult(e.Result);

            service.sendMessageAsync(new Collection<string> { "tel:+441" }, "HELLO");
            string messageId = await Completed(sent.Task);
            service.sendMessageWithEventingAsync(new Collection<string> { "tel:+442" }, "HELLO", "http://localhost/events");
            Assert.NotEqual(messageId, await Completed(sentWithEventing.Task));
            service.getMessageDeliveryStatusesAsync(messageId);
            Assert.Equal("tel:+441", (await Completed(statuses.Task)).Single().DestinationUri);
            service.getReceivedMessagesAsync("HELLO");
            Collection<Message> messages = await Completed(received.Task);
            // Both sends used the text "HELLO", so both inbox entries match that keyword.
            Assert.Equal(2, messages.Count);
            service.clearReceivedMessagesAsync(new Collection<string>(messages.Select(message => message.MessageId).ToList()));
            Assert.Equal(2, await Completed(cleared.Task));
        }

        [Fact]
        public void FaultsBecomeArgumentOrInvalidOperationExceptions()
        {
            // The stub answers an unknown id with a Client fault, which must arrive as an
            // ArgumentException that carries the stub's message and wraps the SoapException.
            ArgumentException clientFault = Assert.Throws<ArgumentException>(() => manager.GetMessageDeliveryStatuses("never-sent"));
            Assert.Contains("never-sent", clientFault.Message);
            Assert.IsType<SoapException>(clientFault.InnerException);

            // The Server branch is checked with a fault built by hand, since the stub only sends a
            // Server fault when handling a request throws.
            SoapException serverFault = new SoapException("The service is down.", SoapException.ServerFaultCode);
            Exception derived = ExceptionResolver.Instance.DeriveException(serverFault);
            Assert.IsType<InvalidOperationException>(derived);
            Assert.Equal("The service is down.", derived.Message);
            Assert.Same(serverFault, derived.InnerException);
        }

        /// <summary>
        /// WhenAny finishes with whichever task ends first, so a missing event fails the test after
        /// 10 seconds instead of hanging. Once the completion has won, Result returns at once.
        /// </summary>
        private static async Task<T> Completed<T>(Task<T> completion)
        {
            Assert.Same(completion, await Task.WhenAny(completion, Task.Delay(TimeSpan.FromSeconds(10))));
            return completion.Result;
        }
    }
}
