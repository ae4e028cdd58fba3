using UnityEngine;

public class EntryRoot : MonoBehaviour
{
    public string Version;

    void Start()
    {
        // ViewManager must be initialized before any view is registered or activated.
        ViewManager.Instance().Initialize(this);
        GoogleAnalytics.instance(); // GA 서비스를 이닛한다. GA는 처음에 초기화 해줘야한다. 순서가 변경될 수 있음
        ViewManager.Instance().RegisterView("Login");
        ViewManager.Instance().ActivieView("Login");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetActiveState(string StateName, bool bReset)
    {
    }

    private void UpdateUserInfo()
    {
    }
}
