/*
 * A breakable actor with one health point. On death it reveals an optional hidden drop, plays its
 * sound, swaps the mesh for physics pieces pushed away from the player, and destroys itself after
 * a delay.
 */
using UnityEngine;

public class cPot : cActor {

	private Transform broken;
    private Rigidbody[] brokenbody;
    private MeshRenderer rnd;
	
    public GameObject AddDrop;
    private GameObject AddDrop_root;

	void Awake () {
        m_health = m_health_max = 1;
        charType = CharType.POT;
        broken = Telrolin.FindTransform(transform, "Broken");
        rnd = GetComponentInChildren<MeshRenderer>();

        base.Awake();
	}

    void Start() {
        // Random.Range(0, 100f) below 5 gives about a 5% chance. The drop stays inactive under the
        // pot until DoDeath, and each of its children gets a random rotation.
        if(AddDrop && Random.Range(0, 100f) < 5) {
            AddDrop_root = Instantiate(AddDrop, transform.position + Vector3.up * 0.2f, Quaternion.identity) as GameObject;
            AddDrop_root.transform.parent = this.transform;
            AddDrop_root.gameObject.SetActive(false);
            Transform tr;
            for(int i = 0, tot = AddDrop_root.transform.childCount; i < tot; i++) {
                tr = AddDrop_root.transform.GetChild(i);
                Vector3 rad = cMath.RandomVector(-Vector3.one, Vector3.one).normalized * 360f;
                tr.transform.Rotate(rad);
            }
        }
    }

    void Update() {
        //pot 파티클이 커지는 바람에 bullet이 아에 안맞아서 짜증... 해결책
		if(this.transform.parent == null){
			GameObject root = GameObject.Find("MonsterBox");  // 제발 이게 결국 이름 상수 하는 버릇을 바꾸길.
			if(root) this.transform.parent = root.transform;
		}
    }
	

    public override void DoDeath(float fTIme) {
        if(AddDrop_root) {
            AddDrop_root.gameObject.SetActive(true);
            Apple drop = AddDrop_root.GetComponent<Apple>();
            if(drop)
                drop.Play();
        }
        // The drop is parented to the pot, so it is destroyed with it after fTIme.
        Destroy(transform.gameObject, fTIme);
        cSound bs = GetComponent<cSound>();
        if(bs) bs.Play();

        rnd.enabled = false;
        broken.gameObject.SetActive(true);
        // Collected after Broken is activated, since GetComponentsInChildren skips inactive
        // objects by default.
        brokenbody = transform.GetComponentsInChildren<Rigidbody>();
        gameObject.collider.enabled = false;

        Vector3 targetDir = Vector3.Normalize(this.transform.position  - Player.sThis.transform.position);

        for(int i=0;i<brokenbody.Length;i++) {

            // The int overload returns -150 to 149. Example: targetDir (1,0,0) and score1 30 give
            // force x 130 and y 200.
            float score1 = Random.Range(-150,150);
            float score2 = Random.Range(-150,150);

            Vector3 force = new Vector3(targetDir.x * 100 + score1, 200, targetDir.z * 100 + score2);
            brokenbody[i].AddForce(force);

            brokenbody[i].maxAngularVelocity = 50.0f;
            brokenbody[i].AddRelativeTorque ( targetDir * 50 );
        }
    }

}
