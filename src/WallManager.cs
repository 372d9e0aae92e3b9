using UnityEngine;
using GemMine.EasyEasing;

/// <summary>
/// Sits on both wall prefabs. A straight that carries a gate shows its child "Gate" in a drawn colour and form,
/// which the player must match; the tile the player leaves drops away.
/// </summary>
public class WallManager : ManagerBase
{
    public GameObject particle;  //  hit particle prefab

    private COLOR gateColor;
    private FORM gateForm;
    private string[] gateForms = { "GateCube", "GateSphere", "GateTetra" };  //  gate shape for each FORM

    public void Activate() {    //  show the gate in a drawn colour and form
        gateColor = (COLOR)Random.Range(0, gameManager.colors.Length);
        gateForm = (FORM)Random.Range(0, gateForms.Length);
        Transform gate = transform.Find("Gate");
        gate.gameObject.SetActive(true);
        for (int i = 0; i < gateForms.Length; i++) {
            gate.Find(gateForms[i]).gameObject.SetActive(i == (int)gateForm);
        }
        getGateRenderer().material.color = gameManager.getColor((int)gateColor);
    }

    public COLOR getColor() {   //  gate color
        return gateColor;
    }

    public FORM getForm() { //  gate form
        return gateForm;
    }

    public void ColorizeGate() {    //  paint the passed gate and show the hit particle
        getGateRenderer().material.color = gameManager.getCheckedColor();
        Instantiate(particle, transform.Find("Gate").position, Quaternion.identity);
    }

    public void AnimateWallOut() {  //  the tile drops away and is removed when it has fallen
        easyEasing.MoveTo(gameObject, easyEasing.Params(
            "easeType", "Linear",
            "position", transform.position + new Vector3(0f, -5f, 0f),
            "duration", 0.5f,
            "onComplete", "OnWallOutComplete",
            "onCompleteTarget", gameObject
            ));
    }

    public void OnWallOutComplete() {   //  event when the tile has fallen
        Destroy(gameObject);
    }

    private Renderer getGateRenderer() {    //  the shown gate shape
        return transform.Find("Gate").Find(gateForms[(int)gateForm]).GetComponent<Renderer>();
    }
}
