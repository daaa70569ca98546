using UnityEngine;

/// <summary>
/// A template component. Every Unity message here has an empty body, so attaching it changes
/// nothing until these bodies are filled in.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{
	//------------------------------------------------------
	// 오브젝트들을 생성해서 오버라이드해서 사용하는 스크립트, 버텍스 버퍼를 생성해서 오버라이드해서 사용하는 버퍼 등
	// 프로그램이 이펙트를 제어해야할 경우에 프로그램이 이 클래스를 생성해 붙여서 이펙트 컨트롤에 필요한 부가기능을 수행하도록 하는 것임.
	// 따라서 프로그램에서 이펙트를 제어하는 것이 불가능하며 본 클래스를 상속받아서 사용해야 할 것임.
	// 그리고 본 기능은 미리 이펙트에 더미로 존재하는 경우가 없기 때문에
	// 컨트롤러에서는 처리해주지 못할 것이고 프로그램에서 이펙트에 생성해줘야할 것입니다.
	// 각종 함수에 대한 주석설명은 이 클래스를 상속받은 클래스가 어떤 일을 수행하나 예제로 둔대로 주석 설명은 없음.
	//------------------------------------------------------

	// Use this for initialization
	private void Awake()
	{
	}
	
	// Use this for initialization
	private void Start()
	{
		
	}
	
	// Update is called once per frame
	private void Update()
	{
	}

	//------------------------------------------------------
	// 물리 프레임 업데이트
	//------------------------------------------------------
	private void FixedUpdate()
	{
	}
	
	//------------------------------------------------------
	// Update후에 수행
	// Update에 수행되지 않고 LateUpdate에 수행되는 컨트롤러
	//------------------------------------------------------
	public void LateUpdate()
	{
	}
	
	//------------------------------------------------------
	// 기즈모 출력 우선순위 lower priority일 때 호출
	// Editor전용
	//------------------------------------------------------
	private void OnDrawGizmos()
	{
	}	
}
