/*
 * Logs a static counter and a per-instance Name property across two Employee objects.
 */
using UnityEngine;

public class Employee
{
    public static int NumberOfEmployees;//static変数 
    private static int counter;//static変数
    private string name;//インスタンス変数

    //コンストラクタ
    public Employee()
    {
        // The pre-increment bumps counter and then adds NumberOfEmployees: with 100 set, the first
        // object gives 0+1+100 = 101 and the second 101+1+100 = 202, which Start logs.
        counter = ++counter + NumberOfEmployees;
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public static int Counter
    {
        get { return counter; }
    }
}

public class Gettest : MonoBehaviour
{

    void Start()
    {
        //プロパティの利用(セット)
        Employee.NumberOfEmployees = 100;

        //Employee型のインスタンスを生成
        Employee employee1 = new Employee();

        //プロパティの利用(セット)
        employee1.Name = "Claude Vige";

        //プロパティの利用(ゲット)
        Debug.Log("Employee number: " + Employee.Counter);

        //プロパティの利用(ゲット)
        Debug.Log("Employee name: " + employee1.Name);

        //Employee型のインスタンスを生成
        Employee employee2 = new Employee();

        //プロパティの利用(セット)
        employee2.Name = "Hoge Hoge";

        //プロパティの利用(ゲット)
        Debug.Log("Employee number: " + Employee.Counter);

        //プロパティの利用(ゲット)
        Debug.Log("Employee name: " + employee2.Name);
    }

    void Update()
    {

    }
}
