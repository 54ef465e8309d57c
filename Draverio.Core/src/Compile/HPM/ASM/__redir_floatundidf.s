# __redir_floatundidf - unsigned 64-bit in a1:a0 to double in fa0, rounded once.
	.text
	.align	2
	.globl	__redir_floatundidf
	.type	__redir_floatundidf, @function
__redir_floatundidf:
	fcvt.d.wu	fa0, a1
	li	t0, 1
	slli	t0, t0, 31
	fcvt.d.wu	ft1, t0
	fadd.d	ft1, ft1, ft1
	fmul.d	fa0, fa0, ft1
	fcvt.d.wu	ft2, a0
	fadd.d	fa0, fa0, ft2
	ret
	.size	__redir_floatundidf, .-__redir_floatundidf
