/*
 * Declares the callback signature that each task node's work field holds.
 */
namespace XNA_tasklist_test{
    public delegate void dele_work(Task_node node);
}
