/*
 * Registration form: it checks that both password fields match, sends the account and password
 * over HTTP, and reports the outcome through the tips panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class RegisterUI : MonoBehaviour {

    public GameObject register;
    public GameObject tips;
    public InputField username;
    public InputField password;
    public InputField password1;

    public void Register()
    {
        // A mismatch never reaches the server; only the tip is shown.
        if (password.text == password1.text)
        {
            RegisterRequestPacket rrp = new RegisterRequestPacket();
            rrp.acc = username.text;
            rrp.psw =password.text;

            // The success packet is cast directly to RegisterResponsePacket and passed to
            // RegisterResult, which shows the returned RID.
            BaseController.GetInstance().GetHttpConnection((int)HttpMethodId.CLIENT_REGISTER, rrp, (BaseServerPacket packet) =>
            {
                RegisterResponsePacket rp = (RegisterResponsePacket)packet;
                RegisterResult(rp);
            }, registerError=>{
                RegisterError(registerError);
            });
        }
        else
        {
            tips.SetActive(true);
            tips.GetComponent<TipsUI>().SetTeps("两次密码输入不一致",0);
        }

    }

    public void RegisterResult(RegisterResponsePacket rrp)
    {
        Debug.Log(rrp.rid);
        //注册成功提示
        tips.SetActive(true);
        tips.GetComponent<TipsUI>().SetTeps("注册成功，RID："+rrp.rid,0);
    }

    public void RegisterError(int error)
    {
        // Only error 1001 produces a message; any other error code leaves the form without
        // feedback.
        if (error == 1001)
        {
            //注册失败提示
            tips.SetActive(true);
            tips.GetComponent<TipsUI>().SetTeps("用户名格式输入错误", 0);
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
