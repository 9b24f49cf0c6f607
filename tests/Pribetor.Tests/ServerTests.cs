using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	[Collection("Game")]
	public class ServerTests : IDisposable
	{
		readonly GameServerStandIn server = new GameServerStandIn();
		readonly TestServer screen;

		// The TestServer scene of the host's table: BaseServer, its URL pointed at the game-server stand-in, and the screen.
		public ServerTests()
		{
			server.Start();
			SceneTable.GameServerUrl = server.Url;
			GameBoot.Launch(scene: "TestServer");
			StandIn.Step();
			screen = Object.FindObjectOfType<TestServer>();
			// The decoded reply lands in a static field. Clearing it stops a reply left by an
			// earlier test from satisfying the checks here.
			BaseAPI<AppData.ResponseData>.data = null;
		}

		public void Dispose()
		{
			server.Stop();
			StandIn.DestroyAll();
		}

		static bool StepUntil(Func<bool> condition)
		{
			// Each frame sleeps 5 ms to give the network reply time to arrive; 2000 frames
			// therefore wait at least ten seconds before giving up.
			return StandIn.StepUntil(() => { Thread.Sleep(5); return condition(); }, 2000);
		}

		[Fact]
		public void StartRequestCoroutineDecodesTheReplyIntoAppDataResponse()
		{
			// The count is taken before the request, so only exceptions raised by this request, or
			// in the three frames stepped afterwards, fail the test.
			int errors = StandIn.Exceptions.Count;
			screen.OnClick_StartRequestCoroutine();

			Assert.True(StepUntil(() => BaseAPI<AppData.ResponseData>.data != null));
			var data = BaseAPI<AppData.ResponseData>.data;
			// Single also requires that exactly one form was posted.
			Assert.Equal("1", server.Forms.Single()["id"]);
			Assert.Equal(0, data.responseDataCode);
			Assert.Equal(150, data.appVersion);
			Assert.Equal("aaaaa", data.test.aaaaa);
			Assert.Equal(33333, data.test.enumDic[TestData.ResponseData.ENUM.BBBB]);
			StandIn.Step(3);
			Assert.Equal(errors, StandIn.Exceptions.Count);
		}

		[Fact]
		public void UnreadableReplyEndsInTheMessagePackErrorPath()
		{
			server.Unreadable = true;
			BaseAPI<AppData.ResponseData> failed = null;
			bool succeeded = false;

			BaseServer.Request(new AppData(600, "amabile", true, null, null, null), api => succeeded = true, api => failed = api);

			Assert.True(StepUntil(() => failed != null));
			Assert.Equal(ErrorType.MiniMessagePackException, failed.errorCode);
			Assert.False(succeeded);
			// A reply that cannot be decoded must leave the static data unset, as well as skipping
			// the success callback.
			Assert.Null(BaseAPI<AppData.ResponseData>.data);
		}

		[Fact]
		public void ARequestNoServerAnswersEndsInTheFailureCallback()
		{
			// The server is stopped before the request, so nothing answers it.
			server.Stop();
			BaseAPI<AppData.ResponseData> failed = null;

			BaseServer.Request(new AppData(600, "amabile", true, null, null, null), api => { }, api => failed = api);

			Assert.True(StepUntil(() => failed != null));
		}

		[Fact]
		public void BackToBackRequestsEachPostOnlyTheirOwnForm()
		{
			screen.OnClick_StartRequest();

			// The list is locked while its count is read, since the server fills it as the
			// requests arrive.
			Assert.True(StepUntil(() => { lock (server.Forms) { return server.Forms.Count == 2; } }));
			foreach (var form in server.Forms) {
				// Every form must hold exactly these four keys and a single id, so neither request
				// carries fields from the other.
				Assert.Equal(new[] { "data", "id", "isJson", "sequenceId" }, form.AllKeys.OrderBy(k => k).ToArray());
				Assert.Single(form.GetValues("id"));
			}
			// Sorting the ids makes the check pass whichever request the server received first.
			Assert.Equal(new[] { "1", "2" }, server.Forms.Select(f => f["id"]).OrderBy(id => id).ToArray());
		}
	}
}
