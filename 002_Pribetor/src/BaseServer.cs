using System;
using System.Collections;
using System.Collections.Generic;
using MiniMessagePack;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BaseServer : SingletonMonoBehaviour<BaseServer>
{
    [SerializeField]
    private string m_Url = string.Empty;

    [SerializeField]
    private float m_WaitTime = 15.0f;

    [SerializeField]
    private float m_ProgressWaitTime = 3.0f;

    [SerializeField]
    private int m_RetryMaxCnt = 3;

    [SerializeField]
    private bool m_IsRequestQueue = true;

    [SerializeField]
    private bool m_IsJson = false;

    private int m_RetryCnt = 0;

    [SerializeField]
    private Queue<WWW> m_UnityWebRequestQueue = new Queue<WWW>();

    [SerializeField]
    private Queue<Type> m_TypeQueue = new Queue<Type>();

    WWWForm m_Form = null;

    [SerializeField]
    private bool m_IsTimeOut;

    static ulong m_SequenceId = 0;

    private bool m_IsReset = false;

    static private void OnError<T>(WWW unityWebRequest)
        where T : ResponseDataBase, new()
    {
    }

    public static Coroutine Request<T>(BaseAPI<T> api, Action<BaseAPI<T>> onSuccess = null, Action<BaseAPI<T>> onFailed = null, bool isQueue = false, bool isRetry = true, ulong sequenceId = 0)
        where T : ResponseDataBase, new()
    {
        SingletonMonoBehaviour<BaseServer>.Instance.m_Form = null;
        SingletonMonoBehaviour<BaseServer>.Instance.FormAddField("data", api.requestParam);
        SingletonMonoBehaviour<BaseServer>.Instance.FormAddField("id", api.apiId);
        SingletonMonoBehaviour<BaseServer>.Instance.FormAddField("isJson", SingletonMonoBehaviour<BaseServer>.Instance.m_IsJson == false ? "0" : "1");
        
        // ★ Sequence ★
        if (sequenceId > 0)
        {
            SingletonMonoBehaviour<BaseServer>.Instance.FormAddField("sequenceId", sequenceId.ToString());
        }
        else
        {
			// ここで毎回Sequenceを送る
            SingletonMonoBehaviour<BaseServer>.Instance.FormAddField("sequenceId", m_SequenceId.ToString());
            sequenceId = m_SequenceId;
            m_SequenceId++;
        }

		// 認証エラー対応時はパラメータ付与
        if (SingletonMonoBehaviour<BaseServer>.Instance.m_IsTimeOut)
        {
            SingletonMonoBehaviour<BaseServer>.Instance.FormAddField("isSleep", "1");
        }

        return SingletonMonoBehaviour<BaseServer>.Instance.StartCoroutine(SingletonMonoBehaviour<BaseServer>.Instance.CoRequest<T>(
            api,
            (BaseAPI<T> returnApi) =>
            {
                if (onSuccess != null)
                {
                    onSuccess(returnApi);
                }
                SingletonMonoBehaviour<BaseServer>.Instance.m_RetryCnt = 0;
            },
            (BaseAPI<T> returnApi) =>
            {
                if (onFailed != null)
                {
                    onFailed(returnApi);
                }
                
            },
            OnError<T>,
            isQueue,
            isRetry,
            sequenceId));
    }

    IEnumerator CoRequest<T>(
        BaseAPI<T> api,
        Action<BaseAPI<T>> onSuccess = null,
        Action<BaseAPI<T>> onFailed = null,
        Action<WWW> onError = null,
        bool isQueue = false,
        bool isRetry = true,
        ulong sequenceId = 0)
        where T : ResponseDataBase, new()
    {
        using (WWW unityWebRequest = new WWW(m_Url, m_Form.data))
        {
            var dialog = Dialog.OpenLoading();

            float counter = 0;
            while (!unityWebRequest.isDone)
            {
                yield return new WaitForEndOfFrame();

                dialog.Rotate(counter);
                                
                if (!m_IsRequestQueue && isQueue)
                {
                    if (sequenceId > 0)
                    {
                        // issue:#4652 サーバ側でIdempotentで対応するためゲームを落とす対応は取らない
                        Debug.LogError("Multiple Sequence Id Request!!");
                    }
                    else
                    {
                        Debug.Log(unityWebRequest.url + " is Queued! ");
                        m_UnityWebRequestQueue.Enqueue(unityWebRequest);
                        m_TypeQueue.Enqueue(typeof(T));
                    }

                    dialog.Close();
                    yield break;
                }
                if (!m_IsRequestQueue)
                {
                    m_IsRequestQueue = true;
                }

                if (counter > m_ProgressWaitTime)
                {
                    dialog.enabled = true;
                }
                if (counter > m_WaitTime)
                {
                    Debug.Log("WaitTime is Over => " + unityWebRequest.url);
                    dialog.Close();
                    yield break;
                }

                counter += Time.deltaTime;
            }
            dialog.Close();
            if (unityWebRequest.error != null && unityWebRequest.error.Length > 0)
            {
                bool isRetryError = false;
                if (isRetry)
                {
                    // issue:#4652 ゲーム側でハンドリングされるエラーが検出された場合はリトライしない
                    var responseCode = unityWebRequest.responseHeaders.ContainsKey("RESPONSE_CODE") ? int.Parse (unityWebRequest.responseHeaders["RESPONSE_CODE"]) : 0;
                    foreach (var code in BaseAPI<ResponseDataBase>.ClientRetryErrorCodesFromServerError())
                    {
                        if (code == responseCode)
                        {
                            isRetryError = true;
                            break;
                        }
                    }
                }

                if (isRetry && m_RetryCnt < m_RetryMaxCnt && isRetryError == false)
                {
                    m_RetryCnt++;

                    // （エラーリトライの無限ループ回避）
                    //    リトライ上限に達した場合
                    //    かつ、エラーがHTTP通信エラーの場合
                    bool isHttpError = (unityWebRequest.error.StartsWith("HTTP/") || unityWebRequest.error.StartsWith("http/")) ? true : false;
                    if (m_RetryCnt == m_RetryMaxCnt && isHttpError == true)
                    {
                        Debug.LogWarning("RetryCnt Over => text:" + unityWebRequest.text + ", error:" + unityWebRequest.error);
#if UNITY_EDITOR
                        UnityEditor.EditorUtility.DisplayDialog("Error", "RetryCnt Over:\n\n" + unityWebRequest.url + "\n\n" + unityWebRequest.text + "\n\n" + unityWebRequest.error, "OK");
#else
                        DialogSimple simpleDialog;
                        if ((simpleDialog = Dialog.GetOpened<DialogSimple>(Constants.OPENED_DIALOG_ID_RETRY_CNT_OVER)) == null)
                        {
                            simpleDialog = Dialog.OpenSimpleErrorAssert(
                                assert: new AssertErrorBuilder()
                                    .SetText("RetryCnt Over:\n\n"
                                        + unityWebRequest.url + "\n\n"
                                        + unityWebRequest.text + "\n\n"
                                        + unityWebRequest.error)
                                    .Create()).Open(id: Constants.OPENED_DIALOG_ID_RETRY_CNT_OVER);
                        }
#endif
                    }
                    // リトライ上限内の時
                    else
                    {
                        if (m_RetryCnt == 1)
                        {
                            // リトライ処理は通常のRequestを派生する、SequenceId再利用
                            yield return StartCoroutine(CoRequest(api, onSuccess, onFailed, onError, isQueue, sequenceId: sequenceId));
                        }
                        else
                        {
                            // リトライ処理は通常のRequestを派生する、SequenceId再利用
                            yield return SingletonMonoBehaviour<BaseServer>.Instance.StartCoroutine(SingletonMonoBehaviour<BaseServer>.Instance.CoRequest(api, onSuccess, onFailed, onError, isQueue, sequenceId: sequenceId));
                        }

                        yield break;
                    }
                }
                Debug.LogError("Check this error-code:" + unityWebRequest.error);
                if (onFailed != null)
                {
                    onFailed(api);
                }
                yield break;
            }
            Debug.LogWarning("API RECEIVE SUCCESS => " + api.apiUrl);
            API<T> returnApi = null;
            try
            {

                // byte[] は機密情報を含むためログ出力しない
                returnApi = new API<T>(new MiniMessagePacker().Unpack(unityWebRequest.bytes));

                Debug.LogWarning("ResetResponseIsCalled => " + returnApi.isResetResponse);
                Debug.LogWarning("ResetApiIsCalled => " + returnApi.isReset);

                var retAPI = returnApi.RECV();
                // API TimeOut check
                if (m_IsTimeOut)
                {
					Debug.LogWarning("unity => target API:" + api.apiName + " 【API_TIMEOUT_ERROR（再送信抑止処理）");

                    retAPI.responseDataCode = 0;
                    retAPI.errorType = ErrorType.AsIsResponseData;

                    yield break;
                }

                if (retAPI.isError == true)
                {
                    retAPI.errorType = ErrorType.ResponseDataError;
                }
                else
                {
                    if (m_IsTimeOut)
                    {
                        m_IsTimeOut = false;
                    }
                    if (onSuccess != null)
                    {
                        onSuccess(retAPI);
                    }
                    yield break;
                }
                if (onFailed != null)
                {
                    onFailed(retAPI);
                }
                if (onError != null)
                {
                    onError(unityWebRequest);
                }
            }
            catch (MiniMessagePackException e)
            {
                if (onFailed != null)
                {
                    if (returnApi == null)
                    {
                        // reaload(reset) check
                        var unpacker = new MiniMessagePacker();
                        var map = unpacker.Unpack(unityWebRequest.bytes) as Dictionary<string, object>;

                        if (map.ContainsKey("isResetResponse") && (bool)map["isResetResponse"])
                        {
                            if (Server.OnReceiveReset != null)
                            {
                                Server.OnReceiveReset();
                            }
                        }
                        else
                        {
                            returnApi = new API<T>
                            {
                                responseData = new T
                                {
                                    responseDataMessage = "Response Error Server:" + unityWebRequest.bytes,
                                    responseDataCode = 0,
                                }
                            };
                            returnApi.errorType = ErrorType.MiniMessagePackException;
                        }
                    }
                    else
                    {
                        returnApi.errorType = ErrorType.MiniMessagePackException;
                    }

                    onFailed(returnApi);
                }
                if (onError != null)
                {
                    onError(unityWebRequest);
                }
            }
            yield break;
        }
    }

    public void FormAddBinaryData(string fieldName, byte[] contents)
    {
        m_Form = m_Form ?? new WWWForm();
        m_Form.AddBinaryData(fieldName, contents);
    }

    public void FormAddBinaryData(string fieldName, byte[] contents, string fileName)
    {
        m_Form = m_Form ?? new WWWForm();
        m_Form.AddBinaryData(fieldName, contents, fileName);
    }

    public void FormAddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
    {
        m_Form = m_Form ?? new WWWForm();
        m_Form.AddBinaryData(fieldName, contents, fileName, mimeType);
    }

    public void FormAddFirld(string fieldName, int i)
    {
        m_Form = m_Form ?? new WWWForm();
        m_Form.AddField(fieldName, i);
    }

    public void FormAddField(string fieldName, string value)
    {
        m_Form = m_Form ?? new WWWForm();
        m_Form.AddField(fieldName, value);
    }

    public void FormAddField(string fieldName, string value, System.Text.Encoding e)
    {
        m_Form = m_Form ?? new WWWForm();
        m_Form.AddField(fieldName, value, e);
    }
}
